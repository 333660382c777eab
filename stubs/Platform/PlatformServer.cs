// Stand-in for the remote upload and cloud platforms (see the class comment below).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;

namespace Stubs.Platform
{
    /// <summary>
    /// Stand-in for the upload and cloud platforms (the Dordador/KdYun cloud, the 程投中心 and
    /// overload-check platforms, the TCP IoT platforms). It replaces the remote services the
    /// uploaders and DownloadData post to: an HTTP listener and a TCP listener on 127.0.0.1 that
    /// store every request, check the fields a route requires and answer in the reply shape the
    /// clients parse: code 0 / rscode 200 / Code 0 / status "OK" on success, code 1 / rscode 400
    /// with the missing field named otherwise. Login routes hand out a token; a route can be given
    /// its own answer (e.g. a download list).
    /// </summary>
    public class PlatformServer : IDisposable
    {
        /// <summary>One received HTTP request or TCP frame.</summary>
        public class Request
        {
            public string Method { get; set; }
            public string Path { get; set; }
            public Dictionary<string, string> Headers { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            public string Body { get; set; }
            /// <summary>Form fields and query values, plus the top-level JSON keys of a JSON body.</summary>
            public Dictionary<string, string> Fields { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            /// <summary>TCP frames: the bytes as hex text.</summary>
            public string Hex { get; set; }
        }

        public const string Token = "standin-token";
        private const string Ok = "{\"code\":0,\"Code\":0,\"msg\":\"ok\",\"message\":\"ok\",\"rscode\":200,\"rsmsg\":\"成功\",\"errorCode\":0,\"status\":\"OK\",\"state\":2,\"data\":null}";

        private readonly HttpListener http = new HttpListener();
        private TcpListener tcp;
        private readonly Dictionary<string, string[]> required = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, string> answers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly List<Request> received = new List<Request>();
        private volatile bool running;

        public int HttpPort { get; }
        public int TcpPort { get; private set; }
        public string BaseUrl => "http://127.0.0.1:" + HttpPort + "/";
        /// <summary>Reply bytes of the TCP side (hex text).</summary>
        public string TcpReplyHex { get; set; } = "AA5500";

        /// <summary>On a free port, or on the given one (a try of the program: the settings name the address).</summary>
        public PlatformServer(int port = 0)
        {
            HttpPort = port > 0 ? port : FreePort();
            http.Prefixes.Add(BaseUrl);
            foreach (var login in new[] { "odoo/web/login", "system/login", "open-api/weighing/query-device" }) answers[login] = "{\"code\":0,\"msg\":\"ok\",\"data\":\"" + Token + "\"}";
        }

        /// <summary>Requests received so far (a copy).</summary>
        public List<Request> Received { get { lock (received) return received.ToList(); } }

        /// <summary>The fields a route (path without leading '/') must carry.</summary>
        public void Require(string path, params string[] fields) => required[path.Trim('/')] = fields;

        /// <summary>The answer of a route (JSON text).</summary>
        public void Answer(string path, string json) => answers[path.Trim('/')] = json;

        public void Start()
        {
            running = true;
            http.Start();
            new Thread(HttpLoop) { IsBackground = true, Name = "PlatformServer.http" }.Start();
            tcp = new TcpListener(IPAddress.Loopback, 0);
            tcp.Start();
            TcpPort = ((IPEndPoint)tcp.LocalEndpoint).Port;
            new Thread(TcpLoop) { IsBackground = true, Name = "PlatformServer.tcp" }.Start();
        }

        /// <summary>Waits until a request on the path (or any, when null) has come in.</summary>
        public Request WaitFor(string path, int timeoutMs = 10000)
        {
            var end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (DateTime.Now < end)
            {
                var r = Received.FirstOrDefault(x => path == null || string.Equals(x.Path, path.Trim('/'), StringComparison.OrdinalIgnoreCase));
                if (r != null) return r;
                Thread.Sleep(50);
            }
            return null;
        }

        private void HttpLoop()
        {
            while (running)
            {
                HttpListenerContext ctx;
                try { ctx = http.GetContext(); }
                catch { return; }
                try { Handle(ctx); }
                catch { try { ctx.Response.Abort(); } catch { } }
            }
        }

        private void Handle(HttpListenerContext ctx)
        {
            var req = new Request { Method = ctx.Request.HttpMethod, Path = ctx.Request.Url.AbsolutePath.Trim('/') };
            foreach (string k in ctx.Request.Headers.AllKeys) req.Headers[k] = ctx.Request.Headers[k];
            var enc = ctx.Request.ContentEncoding ?? Encoding.UTF8;
            using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) req.Body = reader.ReadToEnd();
            foreach (string k in ctx.Request.QueryString.AllKeys.Where(k => k != null)) req.Fields[k] = ctx.Request.QueryString[k];
            ReadFields(req, ctx.Request.ContentType ?? string.Empty);
            lock (received) received.Add(req);

            string answer = answers.TryGetValue(req.Path, out var a) ? a : Ok;
            if (required.TryGetValue(req.Path, out var need))
            {
                var missing = need.FirstOrDefault(f => !req.Fields.TryGetValue(f, out var v) || string.IsNullOrEmpty(v));
                if (missing != null)
                    answer = "{\"code\":1,\"Code\":1,\"msg\":\"missing " + missing + "\",\"rscode\":400,\"rsmsg\":\"错误: missing " + missing + "\",\"errorCode\":1,\"status\":\"ERR\"}";
            }
            var bytes = Encoding.UTF8.GetBytes(answer);
            ctx.Response.ContentType = "application/json; charset=utf-8";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        private static void ReadFields(Request req, string contentType)
        {
            var body = req.Body ?? string.Empty;
            if (contentType.StartsWith("multipart/", StringComparison.OrdinalIgnoreCase))
            {
                foreach (Match m in Regex.Matches(body, "name=\"([^\"]+)\"(?:; filename=\"[^\"]*\")?;?\\r?\\n(?:[^\\r\\n]+\\r?\\n)*\\r?\\n(.*?)\\r?\\n--", RegexOptions.Singleline))
                    req.Fields[m.Groups[1].Value] = m.Groups[2].Value;
                return;
            }
            var t = body.TrimStart();
            if (t.StartsWith("{") || t.StartsWith("["))
            {
                // Top-level keys with their scalar values (strings, numbers, booleans) or "…" for nested values.
                int depth = 0;
                for (int i = 0; i < t.Length; i++)
                {
                    char c = t[i];
                    if (c == '"')
                    {
                        int j = i + 1; var sb = new StringBuilder();
                        while (j < t.Length && t[j] != '"') { if (t[j] == '\\' && j + 1 < t.Length) j++; sb.Append(t[j]); j++; }
                        int k = j + 1; while (k < t.Length && char.IsWhiteSpace(t[k])) k++;
                        if (k < t.Length && t[k] == ':' && depth == (t[0] == '[' ? 2 : 1))
                        {
                            int v = k + 1; while (v < t.Length && char.IsWhiteSpace(t[v])) v++;
                            string value;
                            if (v < t.Length && t[v] == '"') { int e = v + 1; var vb = new StringBuilder(); while (e < t.Length && t[e] != '"') { if (t[e] == '\\' && e + 1 < t.Length) e++; vb.Append(t[e]); e++; } value = vb.ToString(); }
                            else if (v < t.Length && (t[v] == '{' || t[v] == '[')) value = "…";
                            else { int e = v; while (e < t.Length && t[e] != ',' && t[e] != '}' && t[e] != ']') e++; value = t.Substring(v, e - v).Trim(); }
                            if (value != "null") req.Fields[sb.ToString()] = value;
                        }
                        i = j;
                    }
                    else if (c == '{' || c == '[') depth++;
                    else if (c == '}' || c == ']') depth--;
                }
                return;
            }
            foreach (var pair in body.Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0) req.Fields[HttpUtility.UrlDecode(pair.Substring(0, eq))] = HttpUtility.UrlDecode(pair.Substring(eq + 1));
            }
        }

        private void TcpLoop()
        {
            while (running)
            {
                TcpClient client;
                try { client = tcp.AcceptTcpClient(); }
                catch { return; }
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                var stream = client.GetStream();
                var buffer = new byte[8192];
                try
                {
                    int n;
                    while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        var hex = string.Concat(buffer.Take(n).Select(b => b.ToString("X2")));
                        lock (received) received.Add(new Request { Method = "TCP", Path = "tcp", Hex = hex, Body = Encoding.UTF8.GetString(buffer, 0, n) });
                        var reply = Enumerable.Range(0, TcpReplyHex.Length / 2).Select(i => Convert.ToByte(TcpReplyHex.Substring(i * 2, 2), 16)).ToArray();
                        stream.Write(reply, 0, reply.Length);
                    }
                }
                catch (IOException) { }
            }
        }

        private static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public void Dispose()
        {
            running = false;
            try { http.Stop(); http.Close(); } catch { }
            try { tcp?.Stop(); } catch { }
        }
    }
}
