/*
 * Upload result: an ok flag plus an untyped result payload.
 */
namespace Customize.MiveNex
{
    public class UploadResponse
    {
        public bool ok { get; set; }
        public object result { get; set; }
    }
}
