using Amazon.S3;
using Amazon.S3.Model;
using System;
using System.IO;
using System.Net;
using Weighing;

namespace Alvimex.AWS
{
    /// <summary>
    /// To handle access to AWS S3 cloud server
    /// </summary>
    public class AWSS3Helper
    {
        /// <summary>
        /// To handle access to S3 server
        /// </summary>
        private readonly IAmazonS3 mAmazonS3;

        /// <summary>
        /// Construct a AWSS3Helper
        /// </summary>
        /// <param name="option">Parameters for access to AWS S3</param>
        public AWSS3Helper(S3Option option)
        {
            mAmazonS3 = CreateS3Client(option);
        }
        /// <summary>
        /// To process the upload functions, any cloud / intranet S3.
        /// </summary>
        /// <param name="buffer">照片数据</param>
        /// <param name="objectKey">S3 newname 为了同步软件生成，一个新的fileName =[车牌].[序号].[日期].jpg</param>
        /// <param name="bucketName">S3  bucket</param>
        /// <param name="expiredDays">S3 有效期限 </param>
        /// <returns>云端 obektURL，uploads successfully，otherwise null</returns>
        public string UploadObjectAndGetURL(byte[] buffer, string objectKey, string bucketName, int expiredDays)
        {
            string objectURL = null;
            if (buffer != null)
            {
                //save photo to cloud S3
                var b = SavePhotoByS3(buffer, objectKey, bucketName);
                if (b)
                {
                    //get online access URL
                    objectURL = CreateObjectURL(bucketName, objectKey, expiredDays);
                }
            }
            return objectURL;
        }

        /// <summary>
        /// To process the upload functions, any cloud / intranet S3.
        /// </summary>
        /// <param name="path">本地路径</param>
        /// <param name="objectKey">S3 newname 为了同步软件生成，一个新的fileName =[车牌].[序号].[日期].jpg</param>
        /// <param name="bucketName">S3  bucket</param>
        /// <param name="expiredDays">S3 有效期限 </param>
        /// <returns>云端 obektURL，uploads successfully，otherwise null</returns>
        public string UploadObjectAndGetURL(string path, string objectKey, string bucketName, int expiredDays)
        {
            string objectURL = null;
            //save photo to cloud S3
            var b = SavePhotoByS3(path, objectKey, bucketName);
            if (b)
            {
                //get online access URL
                objectURL = CreateObjectURL(bucketName, objectKey, expiredDays);
            }
            return objectURL;
        }

        /// <summary>
        /// 保存拍照记录到S3
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="objectKey"></param>
        /// <param name="bucketName"></param>
        private bool SavePhotoByS3(byte[] buffer, string objectKey, string bucketName) 
        {
            bool flag = false;
            if (buffer != null)
            {
                // The stream is disposed when this block ends, so PutObject must finish before it
                // does.
                using (var stream = new MemoryStream(buffer))
                {
                    PutObjectRequest putObjectArgs = new PutObjectRequest()
                    {
                        BucketName = bucketName,
                        Key = objectKey,
                        InputStream = stream
                    };
                    var result = mAmazonS3.PutObject(putObjectArgs);
                    // Only HTTP 200 counts as stored. Any other status makes the caller skip
                    // creating the link.
                    if (result?.HttpStatusCode == HttpStatusCode.OK)
                    {
                        flag = true;
                    }
                }
            }
            return flag;
        }
        /// <summary>
        /// 保存拍照记录到S3
        /// </summary>
        /// <param name="path"></param>
        /// <param name="objectKey"></param>
        /// <param name="bucketName"></param>
        private bool SavePhotoByS3(string path, string objectKey, string bucketName)
        {
            bool flag = false;
            PutObjectRequest putObjectArgs = new PutObjectRequest()
            {
                BucketName = bucketName,
                Key = objectKey,
                FilePath = path
            };
            var result = mAmazonS3.PutObject(putObjectArgs);
            if (result?.HttpStatusCode == HttpStatusCode.OK)
            {
                flag = true;
            }
            return flag;
        }
        /// <summary>
        /// 生成AWS分享URL，url具有有效时间
        /// </summary>
        /// <param name="bucketName">桶名称</param>
        /// <param name="objectKey">S3 文件在桶内的名称</param>
        /// <param name="expiredDays">有效时间以天为单位</param>
        /// <returns>URL；若返回null,则创建分享URL失败</returns>
        private string CreateObjectURL(string bucketName, string objectKey, int expiredDays)
        {
            string objectURL = null;

            GetPreSignedUrlRequest args = new GetPreSignedUrlRequest
            {
                BucketName = bucketName,
                Key = objectKey,
                Expires = DateTime.Now.AddDays(expiredDays),
                Protocol = Protocol.HTTPS,
                Verb = HttpVerb.GET
            };
            // The presigned URL is signed on the client side. It is returned even if the object
            // has since been removed.
            objectURL = mAmazonS3.GetPreSignedURL(args);

            Console.WriteLine("链接URL为" + objectURL);
            return objectURL;
        }

        /// <summary>
        /// Create a S3 client link object to access the S3 server
        /// </summary>
        /// <param name="option">Configuration of access to the cloud S3 client mode, such as the URL of the cloud to the cloud or intranet URL</param>
        /// <returns>S3 client link object</returns>
        private IAmazonS3 CreateS3Client(S3Option option)
        {
            IAmazonS3 s3Client = null;
            try
            {
                // Path style and the signature version come from S3Option, so S3-compatible
                // servers can be used as well as AWS.
                AmazonS3Config config = new AmazonS3Config()
                {
                    ServiceURL = option.ServiceURL,
                    ForcePathStyle = option.ForcePathStyle,
                    SignatureVersion =option.SignatureVersion,
                };
                s3Client = new AmazonS3Client(option.AccessKey, option.SecretKey, config);
            }
            catch (Exception ex)
            {
                // If client construction fails, the error is logged and null is returned instead
                // of throwing.
                LogHelper.Error(string.Format("S3配置客户端发生异常: '{0}'", ex));
            }
            return s3Client;
        }
    }
}
