/*
 * Sends weighbridge records as JSON to an external HTTP endpoint, both right after a record is
 * saved and during periodic retries. AfterSaved hands the serial number to a background task.
 * ReUpload first resets error states at most every five minutes, then pulls up to 100 pending
 * serials. Both paths go through UploadWeight, which posts one or two payloads built by
 * BuildModel, with picture URLs from UpdatePicture, and lets ParseResponse store the outcome
 * through SetZcUploadState. The second payload is sent only when the record has a positive tare
 * weight and the first post returned code 200; the thread-static _lastUploadSuccess flag carries
 * that result between the calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Weighing;
using Weighing.Comm;
using Weighing.Entity;
using System.Data;
using Newtonsoft.Json;

namespace Customize.garlaro
{
    [CustomizeKey("B4C61DAB-74B0-4FD6-A980-3BBE3377F312", "长安政数局物联")]
    [WebApi("api/sys")]
    public class ZhengShuJu : Customizer
    {
        private readonly Weighing.BLL.weight_informationBLL bll = Weighing.BLL.weight_informationBLL.Instance;

        /// <summary>
        /// The private constructor plus the static Instance means one shared object, so every
        /// caller shares _lastFailureResetTime.
        /// </summary>
        private ZhengShuJu()
        {
        }

        public static readonly ZhengShuJu Instance = new ZhengShuJu();

        /// <summary>
        /// ApiDomain and ApiUploadWeight are joined with no separator, so the domain must end in
        /// '/'.
        /// </summary>
        [Option("CAIoTDomain")]
        public string ApiDomain { get; set; } = "http://203.0.113.10:8899/";

        [Option("CAIoTApiUploadWeight")]
        public string ApiUploadWeight { get; set; } = "thirdPartyInterface/transferStation/weighbridgeData/weighbridgeInfo";

        /// <summary>
        /// 图片域名前缀，兼容线上版，这样存磅单重传事件，传的时候再拼
        /// </summary>
        [Option("CAIoTPicturePathPrefix")]
        public string PicturePathPrefix { get; set; } = "http://203.0.113.10:8899/images/";

        /// <summary>
        /// The upload runs on a thread-pool task and null is returned at once, so saving does not
        /// wait on the network. Anything the task throws is discarded by the empty catch.
        /// </summary>
        public override SavedResponse AfterSaved(string sn)
        {
            Task.Run(() =>
            {
                try
                {
                    // 上传称重
                    UploadWeight(sn);
                }
                catch { }
            });

            return null;   // 无返回，底层不处理
        }

        /// <summary>
        /// Starts at DateTime.MinValue, so the first ReUpload always runs the reset. The field is
        /// not thread-static, so it paces all callers together.
        /// </summary>
        public DateTime _lastFailureResetTime;  // 上次失败重传时间

        /// <summary>
        /// Whether the last response parsed on this thread was a success.
        /// </summary>
        [ThreadStatic]
        private static bool _lastUploadSuccess;

        public override void ReUpload()
        {
            try
            {
                // 定时重置数据库中的错误磅单状态，防止对接系统恢复正常后，因为长期没有新过磅单而无法重置错误状态的磅单，
                // 导致对接系统依然无法上传，直至有新的过磅单生成
                ResetUploadStateFromDbEx();

                // At most 100 serials are fetched per cycle and the rest wait for later calls.
                // Each one is uploaded in turn on the calling thread.
                var aSn = bll.GetZcUploadSerialNumbers(100, true, false);
                // 批量上传
                if (aSn?.Count() > 0)
                {
                    LogHelper.Customize($"【长安政数局上传】重传 {aSn.Count()} 条");

                    foreach (var sn in aSn)
                    {
                        UploadWeight(sn);
                    }
                }

            }
            catch (Exception ex)
            {
                LogHelper.Error("【长安政数局上传】重传 " + ex.Message);
            }
        }


        /// <summary>
        /// 上传磅单
        /// </summary>
        public void UploadWeight(string sn)
        {
            try
            {
                var model = bll.GetModelByNo(sn);
                // Lifted comparison: a null model or a null tare weight gives false, so only one
                // payload is sent.
                bool isUploadFirstAndSecond = model?.tare_weight > 0;

                // 有二次称重，上传两条磅单
                _lastUploadSuccess = false;
                // The flag is cleared first so that a success left over from an earlier serial on
                // this thread cannot trigger the second payload. This payload carries zero gross
                // and net, the gross weight as tare, the first weighing time, and ticket suffix
                // _1.
                UploadWeightInfo(model, false);

                if (isUploadFirstAndSecond && _lastUploadSuccess)
                {
                    // Each call writes the upload state for the same serial. The second call runs
                    // only after the first succeeded, so its state is the one that remains.
                    UploadWeightInfo(model, true);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error($"【长安政数局上传】 {sn} {ex}");
            }
        }

        /// <summary>
        /// Errors from building, posting or parsing are logged here and not rethrown. Because
        /// ParseResponse is then skipped, a failed post leaves the stored upload state unchanged
        /// and _lastUploadSuccess false.
        /// </summary>
        private void UploadWeightInfo(weight_informationEntity model, bool isFirst)
        {
            string sn = model?.serial_number;

            try
            {
                WeightModel modelHubei = BuildModel(model, isFirst);

                string url = ApiDomain + ApiUploadWeight;   // 长安政数局物联版接口
                string body = Json.ToJson(modelHubei, "yyyy-MM-dd HH:mm:ss");

                var contentType = "application/json";
                string respJson = HttpHelper.PostText(url, body, contentType);

                LogHelper.Customize(url + " " + body + "\r\n返回值：" + respJson);

                var resp = Json.ToObject<UploadResponse>(respJson);

                ParseResponse(sn, resp, isFirst);
            }
            catch (Exception ex)
            {
                LogHelper.Error($"【长安政数局上传】上传磅单 {sn} {ex}");
            }
        }

        /// <summary>
        /// Maps the response to one of three stored states. A null response stores UploadError;
        /// code 200 stores UploadSuccess and sets the thread flag; any other code stores
        /// UploadFailed. For example, code 500 stores UploadFailed and leaves the flag false, so
        /// UploadWeight stops after the first payload.
        /// </summary>
        private void ParseResponse(string sn, UploadResponse resp, bool isFirst)
        {
            string weightCaption = isFirst ? "一次称重(入大厅称重)" : "二次称重(出大厅称重)";

            if (resp == null)
            {
                LogHelper.Customize(sn + " " + weightCaption + " 响应为空");
                SetZcUploadState(sn, (int)UploadStateEnum.UploadError);
                return;
            }

            // 成功 {"code":200,"msg":"操作成功","data":null}
            if (resp?.code == 200)
            {
                LogHelper.Customize(sn + " " + weightCaption + " 上传成功 " + resp?.msg);
                SetZcUploadState(sn, (int)UploadStateEnum.UploadSuccess);
                _lastUploadSuccess = true;
                return;
            }

            // 失败 {"code":500,"msg":"新增失败","data":null}
            LogHelper.Customize(sn + " " + weightCaption + " 上传失败 " + resp?.msg);
            SetZcUploadState(sn, (int)UploadStateEnum.UploadFailed);
        }


        /// <summary>
        /// 定时重置数据库中的错误磅单状态，防止对接系统恢复正常后，因为长期没有新过磅单而无法重置错误状态的磅单，
        /// 导致对接系统依然无法上传，直至有新的过磅单生成
        /// </summary>
        private void ResetUploadStateFromDbEx()
        {
            // A call 299 seconds after the last reset returns early, while one at 301 seconds
            // resets again.
            if ((DateTime.Now - _lastFailureResetTime).TotalSeconds <= 300)   // 300秒，5分钟重置一次
                return;

            int rows = bll.ResetErrorZcUploadState();

            if (rows > 0)
            {
                LogHelper.Customize($"【长安政数局上传】定时重置数据库中错误磅单重传状态，共 {rows} 条");
            }

            // Updated even when no rows changed, so the database is queried at most once per
            // 300-second window.
            _lastFailureResetTime = DateTime.Now;
        }

        /// <summary>
        /// Serials longer than 13 characters keep their first 8 and last 5 characters. For example,
        /// "1234567890123456" becomes "1234567823456", then "1234567823456_1" when isFirst is
        /// false.
        /// </summary>
        private string BuildSn(string sn,bool isFirst)
        {
            if (sn?.Length > 13)
            {
                sn = sn.Substring(0, 8) + sn.Substring(sn.Length - 5);
            }

            // isFirst=true gets suffix _2 and false gets _1, matching the order in which
            // UploadWeight sends them.
            int weight_index = isFirst ? 2 : 1;
            sn = $"{sn}_{weight_index}";
            return sn;
        }

        /// <summary>
        /// Fills the four photo fields with remote paths and leaves the rest of the model alone. A
        /// failure partway, such as a serial shorter than 8 characters, is logged, and fields set
        /// before it keep their values.
        /// </summary>
        private void UpdatePicture(string sn,WeightModel input,bool isFirst)
        {
            if(string.IsNullOrWhiteSpace(sn) || input == null)
            {
                return;
            }

            try
            {
                IEnumerable<string> files;
                string file;
                string fdfsFilePathPrefix = PicturePathPrefix;
                // The slash is appended only when the prefix is not blank, so a blank prefix
                // yields a path that starts with the folder names.
                if (!string.IsNullOrWhiteSpace(fdfsFilePathPrefix) && fdfsFilePathPrefix.LastOrDefault() != '/')
                {
                    fdfsFilePathPrefix += '/';
                }
                // For the serial "1234567890123", this gives prefix + "1234/123456/12345678".
                string fdfsFilePath = fdfsFilePathPrefix + sn.Substring(0, 4) + "/" + sn.Substring(0, 6) + "/" + sn.Substring(0, 8);

                // 携带电子磅回传编号目录
                files = PictureManager.GetFileListBySerial(sn, opt.PicturePath);
                // Agent images are dropped. A file whose name ParserIpcAndSerial cannot parse
                // yields null and is dropped as well.
                files = files.Where(s => s.ParserIpcAndSerial(out _)?.IsAgent == false);

                // For the isFirst payload, preview images are used when any exist; otherwise every
                // non-agent file is kept. The other payload keeps only second-snapshot images.
                if (isFirst)
                {
                    // 预览调用
                    if (files.Any(s => s.ParserIpcAndSerial(out _)?.IsPreview == true))
                    {
                        files = files.Where(s => s.ParserIpcAndSerial(out _)?.IsPreview == true);
                    }
                }
                else
                {
                    files = files.Where(s => s.ParserIpcAndSerial(out _)?.IsSnapshotSecond == true);
                }
                // 车牌号
                file = files.FirstOrDefault(s => s.ParserIpcAndSerial(out _)?.IsLicense == true);
                // Each category takes its first match; when none is found, the field keeps its
                // empty-string default. Only the file name is kept and appended to the remote
                // path, so local folders are discarded.
                if (!string.IsNullOrWhiteSpace(file))
                {
                    string name = Path.GetFileName(file);
                    input.photo_lorry_number = fdfsFilePath + "/" + name;
                }

                // 过磅时拍摄的主摄像头照片
                file = files.FirstOrDefault(s => s.ParserIpcAndSerial(out _)?.IsHaiKangFront == true);
                if (!string.IsNullOrWhiteSpace(file))
                {
                    string name = Path.GetFileName(file);
                    input.photo_front = fdfsFilePath + "/" + name;
                }

                // 过磅时拍摄的辅摄像头照片
                file = files.FirstOrDefault(s => s.ParserIpcAndSerial(out _)?.IsHaiKangVice == true);
                if (!string.IsNullOrWhiteSpace(file))
                {
                    string name = Path.GetFileName(file);
                    input.photo_behind = fdfsFilePath + "/" + name;
                }

                // 扬尘摄像头-货物
                file = files.FirstOrDefault(s => s.ParserIpcAndSerial(out _)?.IsYangChenFront == true);
                if (!string.IsNullOrWhiteSpace(file))
                {
                    string name = Path.GetFileName(file);
                    input.photo_goods = fdfsFilePath + "/" + name;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error($"【garlaro】 获取图片 {ex}");
            }
        }

        /// <summary>
        /// 获取提交数据
        /// </summary>
        private WeightModel BuildModel(weight_informationEntity data,bool isFirst)
        {
            // Stays null when data is null, and that null is what the method returns.
            WeightModel input = null;
            string sn = data?.serial_number;

            try
            {
                if (data != null)
                {
                    // 模型 字段
                    input = new WeightModel();

                    input.lorry_number = data.car_number;   // 车牌号

                    input.id = 71557;

                    input.station_name = opt.StationName;

                    input.station_id = opt.stationid;

                    // 磅单编号 
                    #region 磅单编号
                    input.ticket_sn = BuildSn(data.serial_number, isFirst);

                    // Throws when the serial is shorter than five characters. The catch below logs
                    // it, and the model is returned without weights, times or pictures.
                    input.client_ticket_id = sn.Substring(sn.Length - 5).ToInt32().ToString();
                    #endregion

                    input.add_time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    input.upload_time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                    // The isFirst=true payload sends gross, tare and net with the second weighing
                    // time, falling back to weighing_time when that is null.
                    if (isFirst)
                    {
                        input.rough_weight = data.gross_weight;                                     // 毛重
                        input.tare_weight = data.tare_weight;                                       // 皮重
                        input.net_weight = data.net_weight;                                         // 净重
                        input.rough_time = data.second_weighing_time ?? data.weighing_time;         // 车辆进磅日期时间
                    }
                    else
                    {
                        // 一次称重
                        input.rough_weight = 0;                                                 // 毛重
                        input.net_weight = 0;                                                   // 净重
                        // Inside this branch isFirst is false, so tare_weight receives the
                        // record's gross weight.
                        input.tare_weight = isFirst ? data.tare_weight : data.gross_weight;     // 皮重
                        input.rough_time = data.first_weighing_time ?? data.weighing_time;      // 车辆进磅日期时间

                    }

                    // 往过磅数据添加图片
                    #region 获取过磅照片路径

                    UpdatePicture(sn, input, isFirst);
                    
                    #endregion
                }


            }
            catch (Exception ex)
            {
                LogHelper.Error("【garlaro】构建 " + sn + " 失败。" + ex.Message);
            }

            // The model is returned even after a caught exception, so a partly filled payload can
            // still be posted.
            return input;
        }
    }
}
