/*
 * Declares an empty Models class with no members.
 */
namespace Customize.GarmeRenAIShiBieHuoWu
{
    public class Models
    {
    }
}
