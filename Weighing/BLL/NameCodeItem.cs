/*
 * Plain holder pairing a code string with a name string.
 */
namespace Weighing.BLL
{
    public class NameCodeItem
    {
        public NameCodeItem()
        {
        }

        public string code { get; set; }
        public string name { get; set; }
    }
}
