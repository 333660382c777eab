/*
 * Serves files from disk for HTTP requests. The request path is matched against two configured
 * prefixes, each tied to a folder, and a matching existing file is written to the response with a
 * content type chosen by its extension. The single shared instance reads SysOptions.Instance
 * properties on each call, so option changes apply to the next request.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace Weighing
{
    public class FileService
    {
        private readonly SysOptions _sysOptions = SysOptions.Instance;
        private FileService() { }
        public static readonly FileService Instance = new FileService();

        /// <summary>
        /// 处理HTTP请求
        /// </summary>
        /// <param name="api"></param>
        /// <param name="response"></param>
        /// <returns></returns>
        public bool HandleRequest(string api, HttpListenerResponse response)
        {
            // Returns true only when an existing mapped file was found. Bytes can still be written
            // when it returns false, as with an exception message.
            byte[] bytes = null;
            bool isIntercept = false;
            try
            {
                if (_sysOptions.IsFileService)
                {
                    Dictionary<string, string> dicts = new Dictionary<string, string>();
                    // Null prefixes become empty keys. If both prefixes are null or equal, the
                    // second Add throws, and that exception's message becomes the response body.
                    dicts.Add(_sysOptions.PictureFileApi ?? string.Empty, _sysOptions.PicturePath);
                    dicts.Add(_sysOptions.VideoFileApi ?? string.Empty, _sysOptions.VideoPath);

                    foreach (var item in dicts)
                    {
                        var uri = az.adi(-715156723) + item.Key + az.adi(-715156723);
                        // An empty key gives an empty prefix, which every request path starts
                        // with, so that folder catches any request reaching it.
                        if (string.IsNullOrEmpty(item.Key))
                        {
                            uri = string.Empty;
                        }
                        if (api.StartsWith(uri))
                        {
                            var path = api.Substring(uri.Length);
                            path = Path.GetFullPath(item.Value + az.adi(-715156723) + path);
                            var root = Path.GetFullPath(item.Value + az.adi(-715156723));
                            // If resolving the joined path lands outside the folder root, for
                            // example through parent-folder segments, this mapping is skipped and
                            // the next one is tried.
                            if (!path.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                            {
                                continue;
                            }
                            if (File.Exists(path))
                            {
                                isIntercept = true;
                                var extension = Path.GetExtension(path)?.ToLower();
                                string contentType;
                                if (extension == az.adi(-715138945) || extension == az.adi(-715138975))
                                {
                                    contentType = az.adi(-715239592);
                                }
                                else if (extension == az.adi(-715144515))
                                {
                                    contentType = az.adi(-715239623);
                                }
                                else
                                {
                                    contentType = az.adi(-715241287);
                                }
                                response.ContentType = contentType;
                                if (extension == az.adi(-715138975))
                                {
                                    // Files with this one extension are passed through
                                    // KDImage.DecodeToBytes instead of being read raw.
                                    bytes = KDImage.DecodeToBytes(path);
                                }
                                else
                                {
                                    bytes = File.ReadAllBytes(path);
                                }
                                // The first existing file wins, and later mappings are not tried.
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The message becomes the body, but isIntercept keeps the value it had when the
                // throw happened, so this can return false with a body written.
                bytes = Encoding.UTF8.GetBytes(ex.Message);
            }

            // A zero-length file writes nothing but still returns true.
            if (bytes != null && bytes.Length > 0)
            {
                response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            return isIntercept;
        }
    }
}
