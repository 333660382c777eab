/*
 * Form payload for the first-weigh upload: it adds the pound number, first weight and its time to
 * the inherited Request fields, all as strings.
 */
namespace Customize.fenredex
{
    public class FirstWeighInfo:Request
    {
        string _poundNumber;
        public string poundNumber { get => _poundNumber; set => _poundNumber = value; }

        string _weightOne;
        public string weightOne { get => _weightOne; set => _weightOne = value; }

        string _weightOneTime;
        public string weightOneTime { get => _weightOneTime; set => _weightOneTime = value; }
    }
}
