/*
 * Wraps an Aliyun OSS client built from a key id, secret and security token. It uploads into one
 * fixed bucket, either from a file path or from an in-memory byte array, and builds signed
 * download links. Upload failures are only logged, so callers get no signal of them, and BuildUrl
 * returns an empty string on any error.
 */
using Aliyun.OSS;
using Aliyun.OSS.Common;
using System;
using System.IO;

namespace Weighing.BLL
{
    public class OssHelper
    {
        private OssClient client;
        /// <summary>
        /// The endpoint is read from system options when each helper is created, so later option
        /// changes affect only new instances.
        /// </summary>
        private string endpoint = SysOptions.Instance.OssEndpoint;
        private string bucket = "syspicture";
        public OssHelper(string keyId, string keySecret, string keyToken)
        {
            client = new OssClient(endpoint, keyId, keySecret, keyToken);
        }
        public void Upload(string ossPath, string filePath)
        {
            try
            {
                //替换为Linux路径
                ossPath = ossPath.Replace('\\', '/').Replace(@"-", "_");
                var metadata = new ObjectMetadata();
                // After the path rewrite, "cam\a-b.jpg" is stored under the key "cam/a_b.jpg".
                PutObjectResult result = client.PutObject(bucket, ossPath, filePath, metadata);
                if (result != null)
                {
                    LogHelper.Trace("上传图片：" + filePath + "，文件名:" + ossPath + "，结果：" + result.ToJson());
                }
            }
            catch (OssException ex)
            {
                LogHelper.Error("上传图片失败：", ex.Message);
            }
            catch (Exception ex)
            {
                LogHelper.Error("上传图片异常：", ex.Message);
            }
        }
        /// <summary>
        /// In this overload the byte array is what gets uploaded; filePath appears only in the log
        /// line.
        /// </summary>
        public void Upload(string ossPath, string filePath, byte[] file)
        {
            try
            {
                //替换为Linux路径
                ossPath = ossPath.Replace('\\', '/').Replace(@"-", "_");
                var metadata = new ObjectMetadata();
                using(MemoryStream stream=new MemoryStream(file))
                {
                    PutObjectResult result = client.PutObject(bucket, ossPath, stream, metadata);
                    if (result != null)
                    {
                        LogHelper.Trace("上传图片：" + filePath + "，文件名:" + ossPath + "，结果：" + result.ToJson());
                    }
                }
            }
            catch (OssException ex)
            {
                LogHelper.Error("上传图片失败：", ex.Message);
            }
            catch (Exception ex)
            {
                LogHelper.Error("上传图片异常：", ex.Message);
            }
        }
        public string BuildUrl(string objectName)
        {
            string url = string.Empty;
            try
            {
                // The metadata request fails for an object that can't be read, which skips signing
                // and leaves the empty string as the result.
                client.GetObjectMetadata(bucket, objectName);
                var request = new GeneratePresignedUriRequest(bucket, objectName, SignHttpMethod.Get)
                {
                    Expiration = DateTime.Now.AddDays(7)
                };
                url = client.GeneratePresignedUri(request).OriginalString;
            }
            catch (Exception ex)
            {
                LogHelper.Error("BuildUrl异常：", ex);
            }
            return url;
        }
    }
}
