/*
 * Customizer that sends one weighing record to an external API as JSON. Connection settings are
 * option-tagged properties on a single shared instance, which the settings form edits.
 * GetDataUpload maps the record onto a WeighBridge and calls GetToken, which posts the user name
 * and password to the login endpoint. It then posts the model to the weight upload endpoint, logs
 * the parsed reply and returns it.
 */
using Weighing;
using Weighing.Entity;

using Customize;

using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Customize.albevex
{
    [CustomizeKey("6F4F3E5E-7874-4857-AE17-5FAF1AEC4117", "albevex")]
    public class TelraRo : Customizer
    {
        /// <summary>
        /// 单子实例
        /// </summary>
        public static readonly TelraRo Instance = new TelraRo();

        public TelraRo() : base()
        {
        }

        [Option("GARDAVIOApiDomain")]
        public string ApiDomain { get; set; }

        [Option("GARDAVIOApiWeightUpload")]
        public string ApiWeightUpload { get; set; }

        [Option("GARDAVIOApiLogin")]
        public string ApiLogin { get; set; }

        [Option("GARDAVIOCreditCode")]
        public string CreditCode { get; set; }

        [Option("GARDAVIOUserName")]
        public string UserName { get; set; }

        [Option("GARDAVIOPassword")]
        public string Password { get; set; }


        public Result GetDataUpload(weight_informationEntity wi)
        {
            // The URL is plain concatenation, so the domain and path must join on their own, e.g.
            // a domain without a trailing slash plus a path that starts with one.
            var url = ApiDomain + ApiWeightUpload;
            WeighBridge model = new WeighBridge();

            //获取认证的token
            var token = GetToken();

            model.entName = wi.consignee;
            model.gateName = wi.gross_pound_number;
            model.code = CreditCode;
            model.carWeight = wi.gross_weight.ToDouble();
            model.carNum = wi.car_number;
            // memo4 must not be null, since Replace is called on it. The letter G is stripped
            // before conversion, so "6G" becomes "6" and then axle 6.
            model.axle = wi.memo4.Replace("G", string.Empty).ToInt32();
            model.containerInfos = new List<ContainerInfo>();
            // Exactly one blank ContainerInfo is added, so containerCount below is always 1.
            model.containerInfos.Add(GetContainerInfo());
            model.containerCount = model.containerInfos.Count;

            model.Time = wi.weighing_time.ToDateTime();

            // Time goes out in the program's date format, e.g. 2024-01-04 08:36:26.
            var json = model.ToJson();
            var result = HttpHelper.PostText(url, json);
            var model1 = result.DeserializeTwoObject<Result>();
            LogHelper.Customize("返回：" + model1.ToJson());
            return model1;

        }

        public string GetToken()
        {

            var url = ApiDomain + ApiLogin;
            var ss = string.Empty;
            Dictionary<string, string> dic = new Dictionary<string, string>
            {
                { "userName",UserName},
                {"passWord",Password}
            };

            var json = dic.ToJson("null");
            string result = HttpHelper.PostText(url, json);
            var model = result.DeserializeTwoObject<Result>();
            return ss;
        }

        public ContainerInfo GetContainerInfo()
        {
            var model = new ContainerInfo();
            return model;
        }
    }
}
