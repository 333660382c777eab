// Stand-in for two customers' SOAP web services that cannot be had here:
//  * the 中控一卡通 weighing-ticket WCF service (contract IService: GetWeighTickets, AddWeighToTicket), used by the
//    plug-in customizer eldelix/TalteDor;
//  * the NC ImportPONCData service (insertWbriDgeWeighBill), used by elronex/RentaLia.
// Each listens on a local HttpListener prefix (settings point the customizer's WSDL address at it), reads the SOAP 1.1
// body, keeps its own tickets / bills and answers in the shape the generated proxies expect.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace Stubs.Soap
{
    /// <summary>
    /// Shared SOAP 1.1 plumbing: one listener thread, body element in, body content out.
    /// </summary>
    public abstract class SoapStandIn : IDisposable
    {
        protected static readonly XNamespace Env = "http://schemas.xmlsoap.org/soap/envelope/";
        private readonly HttpListener listener = new HttpListener();
        private readonly Thread thread;

        protected SoapStandIn(string prefix)
        {
            listener.Prefixes.Add(prefix.EndsWith("/") ? prefix : prefix + "/");
            listener.Start();
            thread = new Thread(Serve) { IsBackground = true, Name = GetType().Name };
            thread.Start();
        }

        /// <summary>
        /// Answers one operation: the request's body element in, the response body element out.
        /// </summary>
        protected abstract XElement Handle(XElement request);

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; } // the listener was closed
                try
                {
                    string text;
                    using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                        text = reader.ReadToEnd();
                    // The operation is picked from the first child of the Body alone and the
                    // SOAPAction header is never read, whereas a WCF service dispatches on that
                    // header by default.
                    var request = XDocument.Parse(text).Root?.Element(Env + "Body")?.Elements().FirstOrDefault();
                    var response = request == null ? null : Handle(request);
                    // A request with no Body child, or naming an operation the subclass does not
                    // handle, gets a bare 400 with an empty body here, whereas a SOAP 1.1 service
                    // reports such errors with HTTP 500 and a soap:Fault element in the envelope.
                    if (response == null)
                    {
                        context.Response.StatusCode = 400;
                        context.Response.Close();
                        continue;
                    }
                    var envelope = new XDocument(new XElement(Env + "Envelope", new XAttribute(XNamespace.Xmlns + "s", Env.NamespaceName), new XElement(Env + "Body", response)));
                    var bytes = Encoding.UTF8.GetBytes(envelope.ToString(SaveOptions.DisableFormatting));
                    context.Response.ContentType = "text/xml; charset=utf-8";
                    context.Response.ContentLength64 = bytes.Length;
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
                catch (Exception)
                {
                    // A handling failure, such as text that does not parse as XML, gives a 500
                    // with an empty body rather than the soap:Fault envelope that SOAP 1.1
                    // prescribes.
                    try { context.Response.StatusCode = 500; context.Response.Close(); } catch (Exception) { }
                }
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }

    /// <summary>
    /// 中控一卡通 weighing-ticket service. Tickets are added with AddTicket; GetWeighTickets finds them by plate or card
    /// number, AddWeighToTicket records a weighing on the ticket of a card and moves it to the next position.
    /// </summary>
    public class WeighTicketServiceStandIn : SoapStandIn
    {
        private static readonly XNamespace Tns = "http://tempuri.org/";
        private static readonly XNamespace Dc = "http://schemas.datacontract.org/2004/07/WeightWCFService";
        private readonly List<Ticket> tickets = new List<Ticket>();
        private readonly List<Weighing> weighings = new List<Weighing>();

        public class Ticket
        {
            public string Lisence, CardNum, ClientPart, SettlePart, ProductName, Remark;
            public int BusinessType, Position = 1;
        }

        public class Weighing
        {
            public string CardNum, Loader, Man, Time;
            public int Position;
            public decimal Weight;
        }

        public WeighTicketServiceStandIn(string prefix) : base(prefix)
        {
        }

        public void AddTicket(Ticket ticket)
        {
            lock (tickets) tickets.Add(ticket);
        }

        /// <summary>
        /// Weighings received so far
        /// </summary>
        public IList<Weighing> Weighings
        {
            get { lock (tickets) return weighings.ToList(); }
        }

        protected override XElement Handle(XElement request)
        {
            lock (tickets)
            {
                switch (request.Name.LocalName)
                {
                    case "GetWeighTickets":
                        {
                            var key = Value(request, 0);
                            var found = tickets.Where(t => !string.IsNullOrEmpty(key) && (t.Lisence == key || t.CardNum == key)).ToList();
                            var data = new XElement(Dc + "Data", found.Select(t => new XElement(Dc + "AutoTicket",
                                new XElement(Dc + "BusinessType", t.BusinessType),
                                new XElement(Dc + "CardNum", t.CardNum),
                                new XElement(Dc + "ClientPart", t.ClientPart),
                                new XElement(Dc + "Lisence", t.Lisence),
                                new XElement(Dc + "ProductName", t.ProductName),
                                new XElement(Dc + "Remark", t.Remark),
                                new XElement(Dc + "SettlePart", t.SettlePart),
                                new XElement(Dc + "Position", t.Position))));
                            return Result("GetWeighTickets", found.Count > 0 ? 1 : 0, found.Count > 0 ? null : "无提货单", data);
                        }
                    case "AddWeighToTicket":
                        {
                            var weight = request.Elements().ElementAtOrDefault(0);
                            var card = Value(request, 1);
                            var ticket = tickets.FirstOrDefault(t => !string.IsNullOrEmpty(card) && t.CardNum == card);
                            if (ticket == null || weight == null)
                                return Result("AddWeighToTicket", 0, "卡号无效", null);
                            var item = new Weighing
                            {
                                CardNum = card,
                                Loader = Field(weight, "Loader"),
                                Man = Field(weight, "Man"),
                                Time = Field(weight, "Time"),
                                Position = int.TryParse(Field(weight, "Position"), out var p) ? p : 0,
                                Weight = decimal.TryParse(Field(weight, "Weight"), System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out var w) ? w : 0
                            };
                            weighings.Add(item);
                            ticket.Position = item.Position + 1;
                            return Result("AddWeighToTicket", 1, "OK", null);
                        }
                    default:
                        return null;
                }
            }
        }

        private static string Value(XElement request, int index)
        {
            return request.Elements().ElementAtOrDefault(index)?.Value;
        }

        private static string Field(XElement element, string name)
        {
            return element.Elements().FirstOrDefault(e => e.Name.LocalName == name)?.Value;
        }

        private static XElement Result(string operation, int code, string info, XElement data)
        {
            var result = new XElement(Tns + (operation + "Result"),
                new XAttribute(XNamespace.Xmlns + "a", Dc.NamespaceName),
                new XElement(Dc + "Code", code));
            if (data != null) result.Add(data);
            if (info != null) result.Add(new XElement(Dc + "Info", info));
            return new XElement(Tns + (operation + "Response"), result);
        }
    }

    /// <summary>
    /// NC ImportPONCData service: insertWbriDgeWeighBill(json, "insert"|"overload") keeps the bills it gets; an
    /// overload of a bill number never inserted, or text that is not a JSON object, is refused with flag "0".
    /// </summary>
    public class NcBillServiceStandIn : SoapStandIn
    {
        private static readonly XNamespace Ns = "http://webservice.itf.bs.nc/ImportPONCData";
        private readonly List<KeyValuePair<string, string>> bills = new List<KeyValuePair<string, string>>();

        public NcBillServiceStandIn(string prefix) : base(prefix)
        {
        }

        /// <summary>
        /// (operation, json) pairs accepted so far
        /// </summary>
        public IList<KeyValuePair<string, string>> Bills
        {
            get { lock (bills) return bills.ToList(); }
        }

        protected override XElement Handle(XElement request)
        {
            if (request.Name.LocalName != "insertWbriDgeWeighBill")
                return null;
            var json = request.Elements().ElementAtOrDefault(0)?.Value ?? string.Empty;
            var operation = request.Elements().ElementAtOrDefault(1)?.Value;
            string answer;
            lock (bills)
            {
                var trimmed = json.Trim();
                var billno = ReadString(trimmed, "billno");
                if (!trimmed.StartsWith("{") || !trimmed.EndsWith("}"))
                    answer = "{\"flag\":\"0\",\"msg\":\"数据格式错误\"}";
                else if (operation == "overload" && !bills.Any(b => ReadString(b.Value, "srcvbillcode") == billno || ReadString(b.Value, "billno") == billno))
                    answer = "{\"flag\":\"0\",\"msg\":\"单据不存在\"}";
                else if (operation != "insert" && operation != "overload")
                    answer = "{\"flag\":\"0\",\"msg\":\"操作类型错误\"}";
                else
                {
                    bills.Add(new KeyValuePair<string, string>(operation, trimmed));
                    answer = "{\"flag\":\"1\",\"msg\":\"成功\"}";
                }
            }
            return new XElement(Ns + "insertWbriDgeWeighBillResponse", new XElement("return", answer));
        }

        /// <summary>
        /// Value of a top-level "name":"value" pair in flat JSON text, or null.
        /// </summary>
        private static string ReadString(string json, string name)
        {
            var key = "\"" + name + "\":\"";
            var start = json.IndexOf(key, StringComparison.Ordinal);
            if (start < 0) return null;
            start += key.Length;
            var end = json.IndexOf('"', start);
            return end < 0 ? null : json.Substring(start, end - start);
        }
    }
}
