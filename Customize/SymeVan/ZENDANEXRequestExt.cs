/*
 * Extension that sets a request's timestamp to 1000 less than the current Unix timestamp and its
 * secret to an MD5 of a fixed prefix joined to that timestamp; a null request is left alone.
 */
using Weighing.Comm;

namespace Customize.SymeVan
{
    public static class ZENDANEXRequestExt
    {
        public static void GenerateSecret(this SymeVan.ZENDANEXRequest req)
        {
            if (req != null)
            {
                req.timestamp = DateTimeHelper.GetUnixTimestamp() - 1000;
                req.secret = Md5Helper.GetMD5String($"YOUR_SECRET_KEY.{req.timestamp}");
            }

        }
    }
}
