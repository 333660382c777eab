using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading;
using Customize;
using Weighing.BLL;
using Weighing.Entity;
using Xunit;
using static Weighing.Tests.Customize2Tests;

namespace Weighing.Tests
{
    /// <summary>
    /// Customizers of dalrira, draverio, elrolix, evlalor, fenteria, jaldaro and lorlavia, loaded by key from
    /// Plugins/Customize.dll and driven through the host's hooks against local stand-ins.
    /// </summary>
    public class CustomizeC4Tests
    {
        public CustomizeC4Tests()
        {
            TestDatabases.Use();
        }

        /// <summary>
        /// The main window as the hooks see it: the form's fields, the bridge state and the calls made on it.
        /// </summary>
        sealed class MainWindow : RealProxy
        {
            public readonly Dictionary<string, object> Fields = new Dictionary<string, object>();
            public readonly Dictionary<string, object> State = new Dictionary<string, object>();
            public readonly List<string> Calls = new List<string>();

            public MainWindow(Customizer customizer) : base(typeof(IMain))
            {
                typeof(Customizer).GetField("mainform", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(customizer, GetTransparentProxy());
            }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                var ret = ((System.Reflection.MethodInfo)call.MethodBase).ReturnType;
                object value = null;
                if (call.MethodName == "GetFieldText")
                    value = Fields.TryGetValue((string)call.InArgs[0], out var v) ? v?.ToString() : null;
                else if (call.MethodName == "SetFieldText" && call.InArgs.Length == 2)
                    Fields[(string)call.InArgs[0]] = call.InArgs[1];
                else if (call.MethodName.StartsWith("get_"))
                    State.TryGetValue(call.MethodName.Substring(4), out value);
                else if (call.MethodName.StartsWith("set_"))
                    State[call.MethodName.Substring(4)] = call.InArgs[0];
                else
                    Calls.Add(call.MethodName + "(" + string.Join(",", call.InArgs) + ")");
                if (value == null && ret != typeof(void) && ret.IsValueType) value = Activator.CreateInstance(ret);
                return new ReturnMessage(value, null, 0, call.LogicalCallContext, call);
            }
        }

        [Fact]
        public void OverloadCustomizerUploadsTheTicketByHandWithItsToken()
        {
            // evlalor: the hand upload signs in, then posts the ticket (plate colour, axles, station code from the
            // credit code) with the token; code 0 marks it uploaded.
            var sn = SaveRecord(r => { r.car_number = "皖A70001"; r.gross_weight = 49000; r.memo1 = "黄色"; r.memo2 = "6轴"; r.memo3 = "49"; });
            using (var platform = new Platform("{\"code\":0,\"msg\":\"ok\",\"data\":\"tk-9\"}"))
            {
                var upload = (global::Customize.evlalor.IXNOVIKUpload)Load("1504ec6c-824b-4c8a-a2ea-c5e85a2fe96b");
                upload.HYJCZCURL = platform.Root + "/";
                upload.IXNOVIKUserID = "u1";
                upload.IXNOVIKPassword = "p1";
                upload.IXNOVIKSocialcreditcode = "91340100X";
                Assert.False(upload.UploadByHand(sn).Cancel);
                Assert.Contains("\"userid\":\"u1\"", platform.Next());
                var ticket = platform.Next();
                Assert.StartsWith("/addweigh ", ticket);
                foreach (var f in new[] { "\"weighid\":\"" + sn + "\"", "\"stationcode\":\"91340100X001\"", "\"plantno\":\"皖A70001\"", "\"plantcolor\":\"黄牌\"", "\"axle\":6" })
                    Assert.Contains(f, ticket);
                Assert.Equal(1, weight_informationBLL.Instance.GetModelByNo(sn).uploadZcState);
            }
        }

        [Fact]
        public void TmsCustomizerTakesThePlanAtTheGateAndUploadsTheSavedWeight()
        {
            // draverio: a plate the TMS releases gets a local plan from its waybill; the saved record of that plan
            // goes to the TMS weight API and its reply marks it uploaded.
            using (var tms = new Platform("{\"Response\":{\"return\":{\"returnFlag\":\"1\",\"ReleaseFlag\":\"1\",\"waybillNo\":\"WB-C4-1\",\"orderNos\":\"FH1,FH2\",\"netWeight\":\"20\",\"consignee\":\"甲厂\"}}}"))
            {
                var c = (global::Customize.draverio.TalraTix)Load("C12F3E53-3868-11F1-8B01-D017C2D38ADF");
                c.TMSServerUrl = tms.Root + "/api";
                Assert.False(c.AfterNewPlate(new PlateInfo { Plate = "鲁B10001" }).Cancel);
                Assert.StartsWith("/api/voucher/query/lanvaniaMJWebAPI ", tms.Next());
                var plan = car_planBLL.Instance.GetPlanById("WB-C4-1");
                Assert.Equal("鲁B10001", plan.car_number);
                Assert.Equal("FH1,FH2", plan.memo37);
                // The truck's next arrival on the same waybill rewrites its plan.
                Assert.False(c.AfterNewPlate(new PlateInfo { Plate = "鲁B10001" }).Cancel);
                tms.Next();
                Assert.Single(car_planBLL.Instance.GetList(p => p.id == "WB-C4-1"));

                var sn = SaveRecord(r => { r.car_number = "鲁B10001"; r.car_serial = "WB-C4-1"; r.data_status = "1"; r.gross_weight = 30000; r.tare_weight = 10000; r.net_weight = 20000; });
                c.AfterSaved(sn);
                var upload = tms.Next();
                Assert.StartsWith("/api/voucher/query/lanvaniaWZWebAPI ", upload);
                Assert.Contains("\"waybillNo\":\"WB-C4-1\"", upload);
                Assert.Contains("\"weightNote\":\"" + sn + "\"", upload);
                Assert.Equal(1, weight_informationBLL.Instance.GetModelByNo(sn).uploadZcState);
            }
        }
    }
}
