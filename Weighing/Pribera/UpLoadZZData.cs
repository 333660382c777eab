/*
 * Uploads one weighing record, with its stored pictures and video, to a remote weight endpoint and
 * tracks the outcome in an UploadState table. UpLoadData, called through the base class, hands
 * each DataRow to UpLoadZZWeightCore. That method reads the row's columns, scales weights given in
 * tonnes, loads media through GetImageVideo, then posts JSON and checks the reply. UploadState
 * goes to 1 once media is found and to 2 when the reply has code 200. Most other failures delete
 * the row, while missing media sets it to 0 after repeated failures. A static counter guarded by a
 * static lock tracks media failures across all instances.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Weighing.BLL;

namespace Weighing.Pribera
{
    [Aop]
    public class UpLoadZZData : UpLoadRalvolinData
    {
        /// <summary>
        /// Static, so one lock is shared by every instance and thread that uploads.
        /// </summary>
        private static Object _lockObj;

        /// <summary>
        /// Consecutive media-lookup failures across all records and instances; reset by any
        /// successful lookup.
        /// </summary>
        private static Int32 _uploadFailCount;

        static UpLoadZZData()
        {
            _lockObj = new Object();
            _uploadFailCount = 0;
        }

        /// <summary>
        /// 上传
        /// 返回成功/失败状态
        /// </summary>
        protected override Boolean UpLoadData(DataRow dr)
        {
            return UpLoadZZWeightCore(dr);
        }

        /// <summary>
        /// Fills the media outputs for a serial number. It returns true only when the picture
        /// folder holds at least one matching file and a video is found. Folders are nested by the
        /// first 4, 6 and 8 characters of the serial, e.g. "ABCDEFGH01" under picPath gives
        /// "ABCD/ABCDEF/ABCDEFGH/". picPath is concatenated directly, so it must end with a
        /// separator. A serial shorter than 8 characters makes Substring throw, and the catch turns
        /// that into false.
        /// </summary>
        protected Boolean GetImageVideo(String serialNumber,
                                        String picPath,
                                        String vPath,
                                        ref String rearPic,
                                        ref String frontPic,
                                        ref String panoramicPic,
                                        ref String carCodePic,
                                        ref String weightVideo)
        {
            if (String.IsNullOrEmpty(serialNumber)) return false;

            try
            {
                String path = picPath + serialNumber.Substring(0, 4) + "/" + serialNumber.Substring(0, 6) + "/" + serialNumber.Substring(0, 8) + "/";
                if (!Directory.Exists(path)) return false;

                // 检索图片：序列号_时间_Rear
                String[] picPaths = FileHelper.GetFiles(path, serialNumber + "*", SearchOption.TopDirectoryOnly);
                if (picPaths == null || picPaths.Length < 1) return false;

                String fileName;
                byte[] buffer;
                // Picture files hold GZip-compressed text; each is decompressed and decoded as
                // UTF-8. A file whose name matches no marker is read but ignored, and a missing
                // kind leaves its ref argument unchanged. An unreadable file aborts with false
                // even if other pictures were already set.
                foreach (String file in picPaths)
                {
                    fileName = Path.GetFileNameWithoutExtension(file);
                    buffer = StaticClass.FileToByte(file);
                    if (buffer == null) return false;

                    // Markers are tested in this order, so a name containing two of them goes to
                    // the first match.
                    if (fileName.Contains("_Carcode"))
                    {
                        carCodePic = Encoding.UTF8.GetString(GZipUtils.Decompress(buffer));
                        continue;
                    }

                    if (fileName.Contains("_Panoramic"))
                    {
                        panoramicPic = Encoding.UTF8.GetString(GZipUtils.Decompress(buffer));
                        continue;
                    }

                    if (fileName.Contains("_Rear"))
                    {
                        rearPic = Encoding.UTF8.GetString(GZipUtils.Decompress(buffer));
                        continue;
                    }

                    if (fileName.Contains("_Front"))
                    {
                        frontPic = Encoding.UTF8.GetString(GZipUtils.Decompress(buffer));
                    }
                }

                // 检索视频
                String vDuanPath = vPath + serialNumber.Substring(0, 4) + "/" + serialNumber.Substring(0, 6) + "/" + serialNumber.Substring(0, 8) + "/";
                if (!Directory.Exists(vDuanPath)) return false;

                // Only the first file named as the serial plus any extension is used; its raw
                // bytes are sent as Base64, unlike the pictures.
                String[] videos = FileHelper.GetFiles(vDuanPath, serialNumber + ".*", SearchOption.TopDirectoryOnly);
                if (videos == null || videos.Length < 1) return false;
                Byte[] bufferVideo = StaticClass.FileToByte(videos[0]);
                if (bufferVideo == null) return false;
                weightVideo = Convert.ToBase64String(bufferVideo);
                return true;
            }
            catch (Exception ex)
            {
                Log.Trace("GetImageVideo,序列号：" + serialNumber + ",异常：" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Doubles single quotes for the SQL string literals built below, e.g. O'Brien becomes
        /// O''Brien; null stays null and concatenates as an empty string.
        /// </summary>
        private static String EscapeSql(String value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns true only when the endpoint answers code 200 and the UploadState row is then
        /// updated to state 2. An empty reply, a non-200 code, a zero-row update or an exception
        /// all fall through to deleting the UploadState row and returning false. A media failure
        /// returns false earlier without deleting.
        /// </summary>
        private Boolean UpLoadZZWeightCore(DataRow dr)
        {
            #region 处理数据
            String record_id = ConvertHelper.GetString(dr["RecordId"]); // 称重记录编号

            String serialNumber = ConvertHelper.GetString(dr["SerialNumber"]); // 序列号

            String weighingTime = ConvertHelper.GetString(dr["WeighingTime"]);
            String poundType = ConvertHelper.GetString(dr["PoundType"]); // 称重过磅类型

            String carNumber = ConvertHelper.GetString(dr["CarNumber"]); // 车牌号
            String vinNumber = ConvertHelper.GetString(dr["VinNumber"]); // VIN码

            String stationId = ConvertHelper.GetString(dr["StationId"]); // 站点编号
            String stationName = ConvertHelper.GetString(dr["StationName"]); // 站点名称

            String consigner = ConvertHelper.GetString(dr["Consigner"]); // 发货人
            String consignee = ConvertHelper.GetString(dr["Consignee"]); // 收货人

            String variety = ConvertHelper.GetString(dr["Variety"]); // 品名
            // An empty product name is replaced by the fixed default below before sending.
            if (string.IsNullOrEmpty(variety))
                variety = "砂石";

            String specification = ConvertHelper.GetString(dr["Specification"]); // 规格

            Double grossWeight = ConvertHelper.GetDouble(dr["GrossWeight"]); //毛重
            Double tareWeight = ConvertHelper.GetDouble(dr["TareWeight"]); // 皮重
            Double netWeight = ConvertHelper.GetDouble(dr["NetWeight"]); // 净重

            Double price = ConvertHelper.GetDouble(dr["Price"]); // 单价
            Double money = ConvertHelper.GetDouble(dr["Money"]); // 金额

            //新增上传毛皮重司磅员
            String grossWeighman = ConvertHelper.GetString(dr["GrossWeighman"]);
            String tareWeighman = ConvertHelper.GetString(dr["TareWeighman"]);
            String grossPoundNumber = ConvertHelper.GetString(dr["GrossPoundNumber"]);
            String tarePoundNumber = ConvertHelper.GetString(dr["TarePoundNumber"]);

            String gpt = ConvertHelper.GetString(dr["GrossPoundTime"]);
            String tpt = ConvertHelper.GetString(dr["TarePoundTime"]);

            String ftwt = ConvertHelper.GetString(dr["FirstTareWeightTime"]);
            String stwt = ConvertHelper.GetString(dr["SecondTareWeightTime"]);

            String updateUser = ConvertHelper.GetString(dr["UpdateUser"]);
            String updateTime = ConvertHelper.GetString(dr["UpdateTime"]);
            String remarks = ConvertHelper.GetString(dr["Remarks"]);
            String dataStatus = ConvertHelper.GetString(dr["DataStatus"]);

            Double actualWeight = ConvertHelper.GetDouble(dr["ActualWeight"]); // 实重
            Double deductionWeight = ConvertHelper.GetDouble(dr["DeductionWeight"]); // 扣重
            String orderSerial = ConvertHelper.GetString(dr["OrderSerial"]); // 流水号
            String carSerial = ConvertHelper.GetString(dr["CarSerial"]); // 车辆编号
            String currentAmount = ConvertHelper.GetString(dr["CurrentAmount"]);
            String unit1 = ConvertHelper.GetString(dr["Unit"]); // 重量单位
            // Tonne values are multiplied by 1000 before sending, e.g. a net weight of 2.5 becomes
            // 2500. unit1 itself is sent unchanged, and price and money are not scaled.
            if (unit1.Trim().ToLower() == "吨")
            {
                grossWeight *= 1000;
                tareWeight *= 1000;
                netWeight *= 1000;
                actualWeight *= 1000;
                deductionWeight *= 1000;
            }
            #endregion

            try
            {
                #region 获取图片和视频
                string rearPic = string.Empty;
                string frontPic = string.Empty;
                string panoramicPic = string.Empty;
                string carCodePic = string.Empty;
                string weightVideo = string.Empty;
                if (!GetImageVideo(serialNumber, _picturePath, _videoPath, ref rearPic, ref frontPic, ref panoramicPic, ref carCodePic, ref weightVideo))
                {
                    // From the fourth consecutive failure on, the current record's UploadState row
                    // is set to 0. Earlier failures only return false and leave the row as it is.
                    lock (_lockObj)
                    {
                        _uploadFailCount++;
                        if (_uploadFailCount > 3)
                        {
                            String updateQueueSql = "UPDATE UploadState SET uploadDate = '" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "', uploadState = 0  WHERE (serialNumber = '" + EscapeSql(serialNumber) + "')";
                            weight_informationBLL.Instance.Execute(updateQueueSql);
                        }
                    }

                    return false;
                }
                #endregion

                // A successful lookup resets the shared counter, so failures of different records
                // only accumulate while no lookup succeeds.
                lock (_lockObj)
                {
                    _uploadFailCount = 0;
                }

                // State 1 marks a record whose media was found and whose post is under way; later
                // steps either raise it to 2 or delete the row.
                String updateSql = "update UploadState set uploadDate='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "',uploadState=1 where serialNumber='" + EscapeSql(serialNumber) + "'";
                weight_informationBLL.Instance.Execute(updateSql);
                // This timestamp is written into uploadDate on success, while uploadTime gets the
                // current time.
                String guid = GetTimestamp();

                ZZDataModel m = new ZZDataModel
                {
                    id = record_id,
                    serialNumber = serialNumber,
                    stationId = stationId,
                    stationName = stationName,
                    carNumber = carNumber,
                    vinNumber = vinNumber,

                    weighingTime = weighingTime,
                    poundType = poundType,//称重类型

                    consigner = consigner,
                    consignee = consignee,

                    variety = variety,
                    specification = specification,

                    grossWeight = grossWeight ,
                    tareWeight = tareWeight,
                    netWeight = netWeight ,

                    price = price,
                    money = money,

                    grossWeighman = grossWeighman,
                    tareWeighman = tareWeighman,
                    grossPoundNumber = grossPoundNumber,
                    tarePoundNumber = tarePoundNumber,
                    grossWeightTime = gpt,
                    tareWeightTime = tpt,
                    firstWeighingTime = ftwt,
                    secondWeighingTime = stwt,

                    updateUser = updateUser,
                    updateTime = updateTime,
                    remarks = remarks,
                    dataStatus = dataStatus,
                    weighingType = poundType,
                    uploadKdState = 1,
                    uploadTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                    unit1 = unit1,
                    orderSerial = orderSerial,
                    carSerial = carSerial,
                    currentAmount = currentAmount,
                    actualWeight = actualWeight,
                    deductionWeight = deductionWeight,
                    weightVideo = weightVideo,
                    rearPic = rearPic,
                    frontPic = frontPic,
                    panoramicPic = panoramicPic,
                    carCodePic = carCodePic
                };

                String url = string.Empty;
                String updateJson = String.Empty;
                String postJson = String.Empty;
                url = _zcWeightUrl;
                updateJson = JsonConvert.SerializeObject(m);

                // updateJson was serialized before this step, so it still carries the media fields
                // whatever the mode. postJson, serialized after, is the form written to the log;
                // with mode "2" both strings hold the media.
                if (_fileUploadMode != "2")
                {
                    m.weightVideo = null;
                    m.rearPic = null;
                    m.frontPic = null;
                    m.panoramicPic = null;
                    m.carCodePic = null;
                }

                postJson = JsonConvert.SerializeObject(m);
                if (_isWritePriberaLog) Log.Trace("Upload 序列号：" + serialNumber + " sendJson:" + url + ":" + postJson);
                // updateJson is posted with the _zcReqTimeout timeout, and an empty reply skips
                // straight to the delete below.
                String xml = PostJson(url, updateJson, true, true, _zcReqTimeout);
                if (_isWritePriberaLog) Log.Trace("Upload 序列号：" + serialNumber + " resultJson:" + url + ":" + xml);
                if (!String.IsNullOrEmpty(xml))
                {
                    // 步骤3：接收反馈
                    ZZReturnMsg rm = JsonConvert.DeserializeObject<ZZReturnMsg>(xml);
                    // The reply is parsed as ZZReturnMsg; only code 200 counts as accepted, and
                    // any other code is logged and falls through to the delete.
                    if (rm.code != 200)
                    {
                        Log.Trace("Upload返回失败：" + rm.code + "-" + rm.message);
                    }
                    else
                    {
                        // 更新UploadState表状态
                        String query2 = "update UploadState set uploadDate = '" + guid + "',uploadTime = '" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "',uploadState=2 where serialNumber = '" + EscapeSql(serialNumber) + "'";
                        // Success also needs the update to touch at least one row; otherwise the
                        // method logs and falls through to the delete below.
                        if (weight_informationBLL.Instance.Execute(query2) > 0)
                        {
                            Log.Trace(string.Format("Upload上传,序列号：{0},成功,Code:{1}", serialNumber, rm.code));
                            return true;
                        }
                        Log.Trace("Upload,序列号：" + serialNumber + "更新UploadState失败");
                    }
                }
            }
            catch (Exception ex) {
                Log.Trace("Upload,序列号：" + serialNumber + ",异常：" + ex.Message);
            }

            // A separate try, so a failing delete is only logged and the method still returns
            // false.
            try
            {
                string query1 = "delete from UploadState where serialNumber = '" + EscapeSql(serialNumber) + "'";
                weight_informationBLL.Instance.Execute(query1);
            }
            catch(Exception ex) {
                Log.Trace("Upload更新UploadState失败2：" + ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Out-vehicle records are never uploaded to this endpoint; the base class always gets
        /// false.
        /// </summary>
        protected override Boolean UpLoadOutVehicleData(DataRow dr)
        {
            return false;
        }

        #region 心跳上传

        /// <summary>
        /// No heartbeat is sent for this endpoint.
        /// </summary>
        protected override void SendHeartbeat()
        {
        }
        #endregion
    }
}
