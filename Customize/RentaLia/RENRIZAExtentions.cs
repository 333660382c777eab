/*
 * Adds a bool helper that renders true as "Y" and false as "N".
 */
namespace Customize.RentaLia
{
    public static class RENRIZAExtentions
    {
        public static string ToYNChar(this bool b)
        {
            return b ? "Y" : "N";
        }
    }
}
