/*
 * Posts each saved weighing to the address in ApiSaveTrkAxles. After a save, AfterSaved loads the
 * record by serial number, builds a SaveTrkAxlesModel from the plate, gross weight, memo2 and
 * memo4, and posts it as JSON. It logs success when the reply parses to Code 0. The address is an
 * Option-bound property on the single Instance, which FormSetting edits.
 */
using ALVIMEX.Device;
using System;
using Weighing;
using Weighing.BLL;

namespace Customize.lanmefen
{
    public class DGGResponse
    {
        /// <summary>
        /// Defaults to 1, so a reply without a code field is treated as failure by AfterSaved,
        /// which accepts only 0.
        /// </summary>
        private int _code = 1;
        private string _msg;
        private string _message;
        private object _data;

        public int Code { get => _code; set => _code = value; }
        public string Msg { get => _msg; set => _msg = value; }
        public string Message { get => _message; set => _message = value; }
        public object Data { get => _data; set => _data = value; }
    }

    public class SaveTrkAxlesModel
    {
        public string Trk { get; set; }
        public string PoundWgt { get; set; }
        public string Axles { get; set; }
        public string OverWeight { get; set; }
    }

    /// <summary>
    /// Registers this class as the "lanmefen" customizer under its own GUID.
    /// </summary>
    [CustomizeKey("786D1535-D4E8-4EF7-91BE-59EE142243C8", "lanmefen")]
    public class TalnoRexGang : Customizer
    {
        /// <summary>
        /// Private constructor: Instance is the only object, so FormSetting and AfterSaved see the
        /// same ApiSaveTrkAxles value.
        /// </summary>
        private TalnoRexGang()
        { }
        public static readonly TalnoRexGang Instance = new TalnoRexGang();

        [Option("ApiSaveTrkAxles")]
        public string ApiSaveTrkAxles { get;set; }

        private readonly weight_informationBLL bll = weight_informationBLL.Instance;

        // 保存后调用此方法
        public override SavedResponse AfterSaved(string serialNumber)
        {
            // A blank address or serial number skips the request and only writes a log line.
            if (!string.IsNullOrWhiteSpace(this.ApiSaveTrkAxles) && !string.IsNullOrWhiteSpace(serialNumber))
            {
                try
                {
                    var entity = bll.GetModelByNo(serialNumber);
                    // The record must exist and memo2 must hold a non-whitespace value, so the
                    // Substring(0, 1) below has at least one character: "3x" gives Axles "3".
                    if (entity != null && !string.IsNullOrWhiteSpace(entity.memo2))
                    {
                        var requestModel = new SaveTrkAxlesModel
                        {
                            Trk = entity.car_number,
                            PoundWgt = entity.gross_weight?.ToString(),
                            Axles = entity.memo2?.Substring(0, 1),
                            OverWeight=entity.memo4
                        };
                        var request = requestModel.ToJson("00");
                        var response = HttpHelper.PostText(ApiSaveTrkAxles, request);
                        var responseModel = response.ToObject<DGGResponse>();
                        // The null-conditional means an empty or unparseable reply counts as
                        // failure and is logged with the request and the response.
                        if (responseModel?.Code == 0)
                        {
                            LogHelper.Customize("保存过磅记录成功,序列号:" + serialNumber+"--响应:"+response);
                        }
                        else
                        {
                            LogHelper.Customize("保存过磅记录失败,序列号:" + serialNumber +",请求:"+request+",响应:"+response);
                        }
                    }
                    else
                    {
                        LogHelper.Error(this.GetType().Name + ":未找到流水,序列号:" + serialNumber);
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.Error("TalnoRexGang保存过磅记录出错,序列号:" + serialNumber +",API:"+ApiSaveTrkAxles+":"+ ex.Message);
                }
            }
            else
            {
                LogHelper.Customize("未请求接口，接口地址:" + ApiSaveTrkAxles + ",序列号:" + serialNumber);
            }
            // Returns null on every path, including after exceptions, which are only logged.
            return null;
        }
    }
}
