using System;
using System.IO;
using System.Text;

namespace Weighing.BLL.Payment
{
    public class PayHttpHelper
    {
        /// <summary>
        /// 发送HTTP请求
        /// </summary>
        /// <param name="url"></param>
        /// <param name="body"></param>
        /// <param name="sign"></param>
        /// <param name="vendor_sn"></param>
        /// <returns></returns>
        public static string HttpPost(string url, string body, string sign, string vendor_sn)
        {
            // The body is UTF-8 encoded first, because ContentLength must be the byte count, not
            // the character count.
            byte[] data = Encoding.UTF8.GetBytes(body);
            //按utf-8编码
            System.Net.HttpWebRequest request = System.Net.WebRequest.Create(url) as System.Net.HttpWebRequest;
            request.Method = "POST";
            request.ContentType = "application/json;charset=UTF-8";
            // The Authorization header takes the form "vendor_sn:sign".
            request.Headers.Add(System.Net.HttpRequestHeader.Authorization, vendor_sn + ":" + sign);
            request.ContentLength = data.Length;
            // Failures while sending the body are not caught here. Only the GetResponse call below
            // is wrapped in try.
            Stream write = request.GetRequestStream();
            write.Write(data, 0, data.Length);
            write.Close();
            string responseContent;
            System.Net.HttpWebResponse response;
            try
            {
                //获取响应
                response = (System.Net.HttpWebResponse)request.GetResponse();
            }
            catch (Exception ex)
            {
                LogHelper.Error("发送请求失败：" + ex.ToString());
                // A non-success status still carries the gateway's reply, which is read below as
                // the body; a failure with no reply (network) reaches the caller.
                response = (ex as System.Net.WebException)?.Response as System.Net.HttpWebResponse;
                if (response == null)
                    throw;
            }
            using (StreamReader streamReader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                responseContent = streamReader.ReadToEnd();
            }
            return responseContent;
        }
    }
}
