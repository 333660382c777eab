// Stand-in for the scanned-code payment gateway that WoSaiPayUtil posts to (its code names
// http://api.test.wosaipay.com/). It runs on this machine (127.0.0.1) and serves the calls the
// program makes: api/CheckIn, api/Pay and api/Query. Each request's "Authorization: sn:sign"
// header is checked (sign = MD5 of the body followed by the terminal key). It is a billing
// service that never takes money: a new order stays unpaid ("USERPAYING", status IN_PROG);
// only the owning process (a test) can mark an order paid through MarkPaid, or a code's pay requests
// through ConfirmCode.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace Stubs.Payment
{
    public class PayGatewayStandIn : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, string> terminals = new Dictionary<string, string>();
        /// <summary>
        /// Orders live only in this in-memory dictionary, so they are gone once this object is
        /// dropped, unlike the hosted gateway, which keeps its orders.
        /// </summary>
        private readonly Dictionary<string, Order> orders = new Dictionary<string, Order>();
        private readonly object locker = new object();
        private Thread thread;

        public string Root { get; private set; }

        private class Order
        {
            public string TerminalSn;
            public string ClientSn;
            public string Sn;
            public string TotalAmount;
            public bool Paid;
        }

        /// <summary>Registers a terminal the gateway knows, with its signing key.</summary>
        public void AddTerminal(string terminalSn, string terminalKey)
        {
            lock (locker) terminals[terminalSn] = terminalKey;
        }

        /// <summary>The current key of a terminal (check-in replaces it).</summary>
        public string GetTerminalKey(string terminalSn)
        {
            lock (locker) return terminals.TryGetValue(terminalSn, out var key) ? key : null;
        }

        /// <summary>Starts listening on 127.0.0.1 (a free port when 0) and returns the root URL.</summary>
        public string Start(int port = 0)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Root = $"http://127.0.0.1:{port}/";
            listener.Prefixes.Add(Root);
            listener.Start();
            thread = new Thread(Serve) { IsBackground = true, Name = "PayGatewayStandIn" };
            thread.Start();
            return Root;
        }

        /// <summary>Whether an order (by client_sn) exists and is paid.</summary>
        public bool IsPaid(string clientSn)
        {
            lock (locker) return orders.TryGetValue(clientSn, out var o) && o.Paid;
        }

        /// <summary>Marks an order paid. Only the process that owns the stand-in can call this.</summary>
        public bool MarkPaid(string clientSn)
        {
            lock (locker)
            {
                if (!orders.TryGetValue(clientSn, out var o)) return false;
                o.Paid = true;
                return true;
            }
        }

        /// <summary>The buyer of a payment code confirms what it is charged (a test's own call): a pay request with it is paid at once.</summary>
        public void ConfirmCode(string dynamicId)
        {
            lock (locker) confirmedCodes.Add(dynamicId);
        }

        private readonly HashSet<string> confirmedCodes = new HashSet<string>();

        private void Serve()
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
                    return;
                }
                string reply;
                int status = 200;
                try
                {
                    string body;
                    using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                        body = reader.ReadToEnd();
                    reply = Handle(ctx.Request.Url.AbsolutePath, ctx.Request.Headers["Authorization"], body, ref status);
                }
                catch (Exception ex)
                {
                    status = 400;
                    reply = Reply("FAIL", ex.Message, null);
                }
                var bytes = Encoding.UTF8.GetBytes(reply);
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = "application/json;charset=UTF-8";
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }

        private string Handle(string path, string auth, string body, ref int status)
        {
            var fields = FlatJson.Parse(body);
            var parts = (auth ?? string.Empty).Split(new[] { ':' }, 2);
            lock (locker)
            {
                if (parts.Length != 2 || !terminals.TryGetValue(parts[0], out var key)
                    || !string.Equals(Md5(body + key), parts[1], StringComparison.OrdinalIgnoreCase)
                    || fields.TryGetValue("terminal_sn", out var sn) && sn != parts[0])
                {
                    return Reply("ILLEGAL_SIGN", "签名错误", null);
                }
                var terminalSn = parts[0];
                switch (path.TrimEnd('/').ToLowerInvariant())
                {
                    case "/api/checkin":
                        {
                            // Check-in hands out a fresh terminal key; the old one stops working.
                            var newKey = Guid.NewGuid().ToString("N");
                            terminals[terminalSn] = newKey;
                            return "{\"response_type\":\"\",\"response_record_id\":\"\",\"terminal_sn\":" + Str(terminalSn)
                                + ",\"terminal_key\":" + Str(newKey) + "}";
                        }
                    case "/api/pay":
                        {
                            fields.TryGetValue("client_sn", out var clientSn);
                            fields.TryGetValue("total_amount", out var amount);
                            if (string.IsNullOrEmpty(clientSn) || !int.TryParse(amount, out var fen) || fen < 1)
                            {
                                return Reply("FAIL", "参数错误", null);
                            }
                            if (!orders.TryGetValue(clientSn, out var order))
                            {
                                order = new Order { TerminalSn = terminalSn, ClientSn = clientSn, Sn = Guid.NewGuid().ToString("N"), TotalAmount = amount };
                                orders.Add(clientSn, order);
                            }
                            if (fields.TryGetValue("dynamic_id", out var code) && confirmedCodes.Contains(code))
                            {
                                order.Paid = true;
                            }
                            if (order.Paid)
                            {
                                return Reply("SUCCESS", null, order);
                            }
                            // The buyer has not confirmed: the order waits unpaid.
                            return Reply("USERPAYING", "等待用户付款", order);
                        }
                    case "/api/query":
                        {
                            fields.TryGetValue("client_sn", out var clientSn);
                            fields.TryGetValue("sn", out var orderSn);
                            Order order = null;
                            if (!string.IsNullOrEmpty(clientSn)) orders.TryGetValue(clientSn, out order);
                            if (order == null && !string.IsNullOrEmpty(orderSn))
                            {
                                foreach (var o in orders.Values) if (o.Sn == orderSn) order = o;
                            }
                            if (order == null || order.TerminalSn != terminalSn)
                            {
                                return Reply("ORDER_NOT_EXIST", "订单不存在", null);
                            }
                            return Reply("SUCCESS", null, order);
                        }
                    default:
                        status = 404;
                        return Reply("FAIL", "不支持的接口", null);
                }
            }
        }

        private static string Reply(string errCode, string errMsg, Order order)
        {
            var sb = new StringBuilder("{\"response_type\":\"\",\"response_record_id\":\"\",\"err_code\":").Append(Str(errCode));
            if (errMsg != null) sb.Append(",\"err_msg\":").Append(Str(errMsg));
            if (order != null)
            {
                sb.Append(",\"result\":{\"sn\":").Append(Str(order.Sn))
                  .Append(",\"client_sn\":").Append(Str(order.ClientSn))
                  .Append(",\"total_amount\":").Append(Str(order.TotalAmount))
                  .Append(",\"status\":").Append(Str(order.Paid ? "SUCCESS" : "IN_PROG"))
                  .Append(",\"order_status\":").Append(Str(order.Paid ? "PAID" : "CREATED"))
                  .Append('}');
            }
            return sb.Append('}').ToString();
        }

        private static string Str(string s)
        {
            var sb = new StringBuilder("\"");
            foreach (var c in s ?? string.Empty)
            {
                if (c == '"' || c == '\\') sb.Append('\\').Append(c);
                else if (c < ' ') sb.AppendFormat("\\u{0:x4}", (int)c);
                else sb.Append(c);
            }
            return sb.Append('"').ToString();
        }

        private static string Md5(string s)
        {
            using (var md5 = MD5.Create())
            {
                var sb = new StringBuilder();
                foreach (var b in md5.ComputeHash(Encoding.UTF8.GetBytes(s))) sb.Append(b.ToString("x2"));
                return sb.ToString();
            }
        }

        public void Dispose()
        {
            try { listener.Stop(); listener.Close(); } catch (ObjectDisposedException) { }
        }

        /// <summary>Reads the top-level string and number fields of a JSON object (the request bodies are flat).</summary>
        private static class FlatJson
        {
            public static Dictionary<string, string> Parse(string json)
            {
                var result = new Dictionary<string, string>();
                int i = 0;
                Skip(json, ref i);
                if (i >= json.Length || json[i] != '{') throw new FormatException("JSON object expected");
                i++;
                while (true)
                {
                    Skip(json, ref i);
                    if (json[i] == '}') break;
                    var name = ReadString(json, ref i);
                    Skip(json, ref i);
                    if (json[i++] != ':') throw new FormatException("':' expected");
                    Skip(json, ref i);
                    string value;
                    if (json[i] == '"') value = ReadString(json, ref i);
                    else
                    {
                        int start = i;
                        while (i < json.Length && json[i] != ',' && json[i] != '}' && !char.IsWhiteSpace(json[i])) i++;
                        value = json.Substring(start, i - start);
                        if (value == "null") value = null;
                    }
                    result[name] = value;
                    Skip(json, ref i);
                    if (json[i] == ',') { i++; continue; }
                    if (json[i] == '}') break;
                    throw new FormatException("',' or '}' expected");
                }
                return result;
            }

            private static void Skip(string s, ref int i)
            {
                while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
            }

            private static string ReadString(string s, ref int i)
            {
                if (s[i] != '"') throw new FormatException("string expected");
                var sb = new StringBuilder();
                for (i++; s[i] != '"'; i++)
                {
                    if (s[i] == '\\')
                    {
                        var c = s[++i];
                        switch (c)
                        {
                            case 'n': sb.Append('\n'); break;
                            case 't': sb.Append('\t'); break;
                            case 'r': sb.Append('\r'); break;
                            case 'b': sb.Append('\b'); break;
                            case 'f': sb.Append('\f'); break;
                            case 'u': sb.Append((char)Convert.ToInt32(s.Substring(i + 1, 4), 16)); i += 4; break;
                            default: sb.Append(c); break;
                        }
                    }
                    else sb.Append(s[i]);
                }
                i++;
                return sb.ToString();
            }
        }
    }
}
