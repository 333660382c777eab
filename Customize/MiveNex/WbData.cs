/*
 * Holds only an access code.
 */
namespace Customize.MiveNex
{
    public class WbData
    {
        public string AccessCode { get; set; }
    }
}
