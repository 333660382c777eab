/*
 * Customizer that stamps each saved weighing record with a device code and pushes finished records
 * to an HTTP endpoint as a one-element JSON array. ReUpload is the retry pass: it resets stale
 * error states at most once every 300 seconds, fetches serial numbers from the BLL and calls
 * UploadWeight for each one. UploadWeight loads the record and skips it unless it is complete and
 * at least 60 seconds old. It then maps the record onto WeightData, orders the two weighings by
 * time, attaches base64 pictures, posts the data and writes an upload state based on the reply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Weighing;
using Weighing.BLL;

namespace Customize.melmelio
{
    [CustomizeKey("F46537B2-950C-4E64-B511-A515336371C8", "melmelio")]
    public class ZenriMex : Customizer
    {
        private readonly weight_informationBLL bll = weight_informationBLL.Instance;

        /// <summary>
        /// The constructor is private, so FormSetting and every other caller read and write this
        /// single set of option values.
        /// </summary>
        public static readonly ZenriMex Instance = new ZenriMex();
        private ZenriMex() { }

        #region 参数属性

        [Option("SYJC_ApiUpload")]
        public string ApiUpload { get; set; } = @"http://127.0.0.1:9513/api/test/wbupload";

        /// <summary>
        /// The default is a new GUID in "N" format (32 hex digits, no dashes), so each process
        /// starts with a different code unless a value is assigned.
        /// </summary>
        [Option("SYJC_DeviceCode")]
        public string DeviceCode { get; set; } = Guid.NewGuid().ToString("N");

        #endregion

        #region 重写

        public override CustomizeResponse BeforeSaving(DataSaveArgs args)
        {
            // UploadWeight later reads memo10 back as deviceCode and falls back to the current
            // option when it is empty.
            args.Dic["memo10"] = DeviceCode;
            return null;
        }

        #endregion

        #region 重传

        public override void ReUpload()
        {
            try
            {
                // Runs before the query. Exceptions from the query or the logging are caught
                // below, while UploadWeight catches its own errors, so one failing record does not
                // stop the loop.
                ResetErr();
                var dt = bll.GetZcUploadSerialNumbers(100, true, false);
                if (dt != null && dt.Count() > 0)
                {
                    LogHelper.Customize(
                        $"三亚洁城回传:上传失败数量={dt?.Count()}");
                    foreach (var item in dt)
                    {
                        UploadWeight(item);
                    }
                }

            }
            catch (Exception ex)
            {
                LogHelper.Error($"三亚洁城回传触发失败:{ex.Message}");
            }
        }

        public void UploadWeight(string sn)
        {
            try
            {
                var data = bll.GetModelByNo(sn);
                // Skips missing records and any status other than complete (the status the host
                // saves a finished weighing with), so the 废弃 branch further down is never
                // reached from here.
                if (data?.data_status != weight_statusEnum.complete)
                {
                    return;
                }

                // An unparsable time leaves wt at DateTime.MinValue, which makes the elapsed time
                // huge, so the record is not held back. Example: a record weighed 30 s ago gives
                // 30 < 60, so it returns without touching its upload state and waits for a later
                // pass.
                DateTime.TryParse(data.weighing_time, out var wt);
                if ((DateTime.Now - wt).TotalSeconds < 60)
                {
                    return;
                }

                // Nullable numbers become 0. Both image fields start empty and are filled by
                // SetPictureData.
                WeightData entity = new WeightData()
                {
                    id = data.id,
                    serialNo = data.serial_number,
                    cardNo = data.card_id,
                    vehicleCode = data.car_number,
                    deviceCode = data.memo10,
                    forwardingUnit = data.consigner,
                    consigneeUnit = data.consignee,
                    goodsName = data.variety,
                    goodsSpec = data.specification,
                    grossWeight = data.gross_weight ?? 0,
                    tareWeight = data.tare_weight ?? 0,
                    netWeight = data.net_weight ?? 0,
                    buckleWeight = data.deduction_weight ?? 0,
                    actualWeight = data.actual_weight ?? 0,
                    weightUnit = data.unit1,
                    scaleNum = data.coefficient ?? 0,
                    unitPrice = data.price ?? 0,
                    sumAmt = data.money ?? 0,
                    grossStation = data.gross_pound_number,
                    tareStation = data.tare_pound_number,
                    grossMan = data.gross_weighman,
                    tareMan = data.tare_weighman,
                    grossTime = data.gross_weight_time,
                    tareTime = data.tare_weight_time,
                    printNum = data.times_of_prints ?? 0,
                    remark = data.remarks,
                    indexUpdateTime = data.weighing_time,
                    grossImage1 = string.Empty,
                    tareImage1 = string.Empty
                };

                if (string.IsNullOrEmpty(entity.deviceCode))
                {
                    entity.deviceCode = DeviceCode;
                }

                if (data.data_status == DataStatus.废弃.ToString())
                {
                    entity.isCancle = 1;
                }

                // Unparsable times become DateTime.MinValue. Example: tare at 08:00 and gross at
                // 09:00 give gt > tt, so firstWeight is the tare, secondWeight is the gross and
                // isg is false. Equal or unparsed times keep gross first.
                DateTime.TryParse(data.gross_weight_time, out var gt);
                DateTime.TryParse(data.tare_weight_time, out var tt);
                var fw = data.gross_weight;
                var sw = data.tare_weight;
                var ft = data.gross_weight_time;
                var st = data.tare_weight_time;
                var isg = true;
                if (gt > tt)
                {
                    isg = false;//首称为皮重
                    fw = data.tare_weight;
                    sw = data.gross_weight;
                    ft = data.tare_weight_time;
                    st = data.gross_weight_time;
                }

                entity.firstWeight = fw ?? 0;
                entity.firstTime = ft;
                entity.secondWeight = sw ?? 0;
                entity.secondTime = st;

                // Passes isg so that first-weighing pictures land in the gross slots when gross
                // came first, and in the tare slots otherwise.
                SetPictureData(entity, isg);

                string url = ApiUpload;
                var text = new List<WeightData>() { entity }.ToJson();
                LogHelper.Customize($"三亚洁城上传:{sn}");
                var responseString = HttpHelper.PostText(url, text);

                // 清除请求包
                ClearPictureData(entity);

                // This second serialization runs after the images are blanked and is used only for
                // the log, so the log doesn't carry the base64 picture data.
                text = new List<WeightData>() { entity }.ToJson();
                LogHelper.Customize($"三亚洁城上传:{sn}" + Environment.NewLine +
                    $"上传地址:{url}{Environment.NewLine}" +
                    $"上传数据:{text}" + Environment.NewLine +
                    $"返回数据:{responseString}"
                );

                var json = responseString != null ? responseString.ToObject<Response>() : null;

                // An empty reply sets 等待, code 1 sets 已上传 and any other code sets 失败.
                if (!string.IsNullOrWhiteSpace(responseString))
                {
                    if (json.code == 1)
                    {
                        bll.SetZcUploadState(sn, (int)OnlineStatus.已上传, string.Empty);
                        LogHelper.Customize($"已确认");
                    }
                    else
                    {
                        bll.SetZcUploadState(sn, (int)OnlineStatus.失败, string.Empty);
                    }
                }
                else
                {
                    bll.SetZcUploadState(sn, (int)OnlineStatus.等待, string.Empty);
                }

            }
            catch (Exception ex)
            {
                // Any exception, including one from the post or from parsing the reply, sets the
                // same 等待 state as an empty reply.
                bll.SetZcUploadState(sn, (int)OnlineStatus.等待, string.Empty);
                LogHelper.Error($"三亚洁城上传:{sn} 上传异常:{ex}");
            }
        }


        /// <summary>设置图片数据</summary>
        /// <param name="entity"></param>
        /// <param name="j">是否毛先皮后</param>
        private void SetPictureData(WeightData entity, bool j)
        {
            // num counts the pictures written for one side and is reset before the second side.
            var num = 0;
            var sn = entity.serialNo;
            var pics = PictureManager.GetPicturesBySerialNumber(sn);
            // A path containing both "-F" and "-B" lands in both sets. Take(6) matches the six
            // image properties on each side.
            var fpics = pics.Where(x => x.Contains("-F")).Take(6).ToArray();
            var bpics = pics.Where(x => x.Contains("-B")).Take(6).ToArray();
            // The tuple swap makes fpics always hold the pictures that fill the grossImage slots.
            if (!j)
            {
                (fpics, bpics) = (bpics, fpics);
            }

            string base64;
            var t = entity.GetType();

            // The property name is built from the index (grossImage1 through grossImage6). The
            // break stops this side at the first name that has no matching property.
            for (int i = 0; i < fpics.Length; i++)
            {
                base64 = KDImage.DecodeToBase64(fpics[i]);
                var propertyName = $"grossImage{i + 1}";
                var propertyInfo = t.GetProperty(propertyName);
                if (propertyInfo != null)
                {
                    propertyInfo.SetValue(entity, base64);
                }
                else
                {
                    LogHelper.Customize($"找不到属性:{propertyName}");
                    break;
                }
                num++;
            }
            LogHelper.Customize($"间接设置首图数据成功{sn} 数量={num}");

            num = 0;
            for (int i = 0; i < bpics.Length; i++)
            {
                base64 = KDImage.DecodeToBase64(bpics[i]);
                var propertyName = $"tareImage{i + 1}";
                var propertyInfo = t.GetProperty(propertyName);
                if (propertyInfo != null)
                {
                    propertyInfo.SetValue(entity, base64);
                }
                else
                {
                    LogHelper.Customize($"找不到属性:{propertyName}");
                    break;
                }
                num++;
            }
            LogHelper.Customize($"间接设置末图数据成功{sn} 数量={num}");
        }

        /// <summary>清除图片数据</summary>
        /// <param name="e"></param>
        private void ClearPictureData(WeightData e)
        {
            // Blanks every property whose name contains "Image", which on WeightData means the
            // twelve gross and tare image fields.
            foreach (var item in e.GetType().GetProperties().Where(x => x.Name.Contains("Image")))
            {
                item.SetValue(e, string.Empty);
            }
        }

        /// <summary>重置过期的异常状态</summary>
        private void ResetErr()
        {
            // Example: with a last reset at 10:00:00, a call at 10:04:00 (240 s) does nothing,
            // while one at 10:05:01 resets. The timestamp is updated even when nothing was reset.
            if ((DateTime.Now - LastReUploadTime).TotalSeconds > 300)
            {
                var num = bll.ResetErrorZcUploadState();
                if (num > 0)
                {
                    LogHelper.Customize($"已将 {num} 单的异常上传状态强制重置");
                }
                LastReUploadTime = DateTime.Now;
            }
        }

        #endregion
    }

    /// <summary>
    /// Reply from the upload endpoint. UploadWeight checks only code, treating 1 as accepted.
    /// </summary>
    public class Response
    {
        public int code { get; set; }
        public string msg { get; set; }
        public string error { get; set; }
        public object data { get; set; }
    }

    /// <summary>平台数据</summary>
    public class WeightData
    {
        public string id { get; set; }  // 平台ID
        public string serialNo { get; set; }    // 流水号
        public string cardNo { get; set; }  // 磅单单据号
        public string vehicleCode { get; set; } // 车牌号
        public string forwardingUnit { get; set; }  // 发货单位
        public string consigneeUnit { get; set; }  // 收货单位
        public string goodsName { get; set; }  // 物料名称
        public string goodsSpec { get; set; }  // 规格
        public decimal grossWeight { get; set; }  // 毛重
        public decimal tareWeight { get; set; }  // 皮重
        public decimal netWeight { get; set; }  // 净重
        public decimal buckleWeight { get; set; }  // 扣杂重
        public decimal actualWeight { get; set; }  // 实重
        public string weightUnit { get; set; }    //计量单位
        public decimal unitPrice { get; set; }  // 单价
        public decimal sumAmt { get; set; }     // 金额
        public decimal scaleNum { get; set; }   // 折算量
        public string grossStation { get; set; }    // 毛重磅站
        public string tareStation { get; set; } // 皮重磅站
        public string grossMan { get; set; }    // 毛重操作员
        public string tareMan { get; set; } // 皮重操作员
        public string grossTime { get; set; }   // 毛重称重时间
        public string tareTime { get; set; }    // 皮重称重时间
        /// <summary>
        /// First and second are ordered by weighing time, not by gross and tare, and the order is
        /// decided in UploadWeight.
        /// </summary>
        public string firstTime { get; set; } // 首次称重时间
        public string secondTime { get; set; }   // 二次称重时间
        public decimal firstWeight { get; set; }    // 首次称重重量
        public decimal secondWeight { get; set; }    // 二次称重重量
        public int printNum { get; set; }       // 打印次数
        /// <summary>
        /// UploadWeight sets this to 1 only for the 废弃 status. Otherwise it stays 0.
        /// </summary>
        public int isCancle { get; set; }       // 作废
        public string deviceCode { get; set; }  // 称重设备ID
        /// <summary>
        /// Image fields are found by name through reflection. Renaming them, or adding any other
        /// property whose name contains "Image", changes what SetPictureData fills and what
        /// ClearPictureData blanks.
        /// </summary>
        public string grossImage1 { get; set; }   // 毛重图片1
        public string grossImage2 { get; set; }   // 毛重图片2
        public string grossImage3 { get; set; }   // 毛重图片3
        public string grossImage4 { get; set; }   // 毛重图片4
        public string grossImage5 { get; set; }   // 毛重图片5
        public string grossImage6 { get; set; }   // 毛重图片6
        public string tareImage1 { get; set; }   // 皮重图片1
        public string tareImage2 { get; set; }   // 皮重图片2
        public string tareImage3 { get; set; }   // 皮重图片3
        public string tareImage4 { get; set; }   // 皮重图片4
        public string tareImage5 { get; set; }   // 皮重图片5
        public string tareImage6 { get; set; }   // 皮重图片6
        public string remark { get; set; }      // 备注
        public string indexUpdateTime { get; set; } // 索引更新时间
    }
}
