/*
 * Declares an empty type used for WeighBridge photo and video arrays.
 */
namespace Customize.albevex
{
    public class MultipartFile
    {
    }
}
