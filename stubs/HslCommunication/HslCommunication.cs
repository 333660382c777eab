// Stand-in for HslCommunication (a commercial library, not served here): the licence call, the embedded
// HTTP server (here over System.Net.HttpListener) and the API marker attribute, plus the namespaces the code
// imports. The licence call is refused, so the code takes the path it takes when the library is not licensed.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace HslCommunication
{
    /// <summary>Product licence of the library.</summary>
    public static class Authorization
    {
        /// <summary>The stand-in holds no licence and accepts no code: always false.</summary>
        public static bool SetAuthorizationCode(string code)
        {
            return false;
        }
    }
}

namespace HslCommunication.Enthernet
{
    /// <summary>A small HTTP server: every request body is handed to <see cref="HandleRequestFunc"/> and the
    /// returned object is written back as the response text.</summary>
    public class HttpServer
    {
        private HttpListener _listener;
        private Thread _thread;

        /// <summary>Called for every request with the request, the response and the body read as text.</summary>
        public Func<HttpListenerRequest, HttpListenerResponse, string, object> HandleRequestFunc { get; set; }

        /// <summary>The port the server listens on (set by Start).</summary>
        public int Port { get; set; }

        /// <summary>Encoding of request bodies and response texts.</summary>
        public Encoding ServerEncoding { get; set; } = Encoding.UTF8;

        public void Start(int port)
        {
            Port = port;
            _listener = new HttpListener();
            _listener.Prefixes.Add($"http://+:{port}/");
            try
            {
                _listener.Start();
            }
            catch (HttpListenerException)
            {
                // "+" needs rights on Windows; fall back to loopback only.
                _listener = new HttpListener();
                _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
                _listener.Prefixes.Add($"http://localhost:{port}/");
                _listener.Start();
            }
            var listener = _listener;
            _thread = new Thread(() => Loop(listener)) { IsBackground = true, Name = "HttpServer:" + port };
            _thread.Start();
        }

        public void Close()
        {
            var listener = _listener;
            _listener = null;
            if (listener == null) return;
            try
            {
                listener.Stop();
                listener.Close();
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private void Loop(HttpListener listener)
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = listener.GetContext();
                }
                catch (Exception)
                {
                    // Stop/Close ends the loop.
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
            }
        }

        private void Handle(HttpListenerContext ctx)
        {
            var request = ctx.Request;
            var response = ctx.Response;
            try
            {
                string body;
                // The charset of the Content-Type header, else ServerEncoding.
                var encoding = request.ContentType != null && request.ContentType.IndexOf("charset=", StringComparison.OrdinalIgnoreCase) >= 0
                    ? request.ContentEncoding
                    : ServerEncoding;
                using (var reader = new StreamReader(request.InputStream, encoding))
                {
                    body = reader.ReadToEnd();
                }
                var func = HandleRequestFunc;
                if (func == null)
                {
                    response.StatusCode = 404;
                    response.Close();
                    return;
                }
                var result = func(request, response, body);
                var text = result as string ?? result?.ToString() ?? string.Empty;
                var bytes = ServerEncoding.GetBytes(text);
                try
                {
                    if (string.IsNullOrEmpty(response.ContentType))
                    {
                        response.ContentType = "text/plain; charset=" + ServerEncoding.WebName;
                    }
                    response.ContentLength64 = bytes.Length;
                }
                catch (InvalidOperationException)
                {
                    // The handler has written to the response itself (FileService): its headers are sent and
                    // what it wrote is the answer, so the response is only finished.
                    response.Close();
                    return;
                }
                response.OutputStream.Write(bytes, 0, bytes.Length);
                response.Close();
            }
            catch (Exception ex)
            {
                // A handler that failed becomes a 500; when that cannot be written any more, it is ignored.
                try
                {
                    response.StatusCode = 500;
                    var bytes = ServerEncoding.GetBytes(ex.Message);
                    response.OutputStream.Write(bytes, 0, bytes.Length);
                    response.Close();
                }
                catch (Exception)
                {
                }
            }
        }
    }
}

namespace HslCommunication.Reflection
{
    /// <summary>Marks a method as an API of the server; HttpMethod names the allowed verb.</summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = false)]
    public class HslMqttApiAttribute : Attribute
    {
        public HslMqttApiAttribute()
        {
        }

        public HslMqttApiAttribute(string description)
        {
            Description = description;
        }

        public string Description { get; set; }

        public string HttpMethod { get; set; } = "GET";
    }
}

// The code imports these namespaces but uses nothing from them; each type only keeps its namespace in place.
namespace HslCommunication.LogNet
{
    internal static class NamespaceAnchor
    {
    }
}

namespace HslCommunication.MQTT
{
    internal static class NamespaceAnchor
    {
    }
}

namespace HslCommunication.Core
{
    internal static class NamespaceAnchor
    {
    }
}

namespace HslCommunication.Profinet.Omron
{
    internal static class NamespaceAnchor
    {
    }
}

namespace HslCommunication.BasicFramework
{
    internal static class NamespaceAnchor
    {
    }
}
