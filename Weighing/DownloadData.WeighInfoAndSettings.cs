/*
 * Exchanges weighing tickets and related files between this station and a remote platform over
 * HTTP. DownloadWeightInfo posts credentials to a platform endpoint and deserializes the returned
 * tickets. It inserts or updates each ticket in local storage, keyed by station id and serial
 * number, then acknowledges the saved ids from a background thread. Other methods upload
 * gross-weight pictures and recharge records, gather alarm images and videos from dated folders,
 * and fetch plan car pictures into folders checked by IsPathWithinFolder. Several failure paths
 * call GetToken before logging, and the remaining members are small accessors for URLs, tokens,
 * sync time, the singleton and the authorize key.
 */
using ArxOne.MrAdvice.Annotation;
using Newtonsoft.Json;
using Weighing.BLL;
using Weighing.Comm;
using Weighing.Entity;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Weighing.DB;

namespace Weighing
{
    public partial class DownloadData : SyraLixBase
    {
        /// <summary>
        /// 下载磅单
        /// </summary>
        [ExecutionPoint]
        private void DownloadWeightInfo()
        {
            try
            {
                string url = string.Format("{0}{1}", platformUrl.TrimEnd('/'), dbd);
                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("authorizeKey", AuthorizeKey);
                param.Add("token", dak);

                // An empty response ends the call silently, without the GetToken call that the
                // failure branches make.
                string content1 = Post(url, ddv(), param, false, false);
                if (string.IsNullOrEmpty(content1)) return;

                var mr1 = JsonConvert.DeserializeObject<WeightInfoDownLoad>(content1);
                // A code of 0 is the only success signal; any other code goes to the else branch,
                // which calls GetToken and logs the platform message.
                if (mr1.code == 0)
                {
                    // An empty list is logged and returns before any acknowledgement is built. A
                    // null list throws here and is handled by the catch block below.
                    if (mr1.data.Count == 0)
                    {
                        errorLogger.Trace("没有返回数据");
                        return;
                    }
                    LogHelper.Debug("data返回：{0}" + Json.ToJson(mr1, Json.Options.Indented), new object[] { });
                    // Collects the platform ids of tickets that were saved locally, so only those
                    // are acknowledged once the loop ends.
                    var nn = new DownSign2List();

                    foreach (var H in mr1.data)
                    {
                        String info = String.Empty;
                        // Station id plus serial number identifies a local record, so a ticket
                        // already downloaded is updated in place and keeps its existing id rather
                        // than being duplicated.
                        var data = BLL.weight_informationBLL.Instance.Get(x => x.stationid == H.stationId && x.serial_number == H.serialNumber);
                        if (data == null)
                        {
                            // Only new records get a fresh GUID id; updated records keep theirs.
                            data = new weight_informationEntity();
                            data.id = Guid.NewGuid().ToString();
                            LogHelper.DebugLog("下载信息：");
                        }
                        else
                        {
                            // The pre-update snapshot is held in info so the day log can show both
                            // the before and after state of the record.
                            info = $"下载信息，更新前信息为： {Json.ToJson(data, Json.Options.Indented) }";
                            LogHelper.DebugLog(info);
                        }

                        data.stationid = H.stationId;
                        data.stationname = H.stationName;
                        data.serial_number = H.serialNumber;
                        data.car_number = H.carNumber;
                        data.consignee = H.consignee;
                        data.consigner = H.consigner;
                        data.variety = H.variety;
                        data.specification = H.specification;
                        data.data_status = H.dataStatus;
                        data.pound_type = H.poundType;
                        // TryParse always writes its out value, and writes 0 when parsing fails. A
                        // null or malformed weight string is therefore stored as 0 rather than
                        // keeping the previous value, and reusing temp cannot carry a number over
                        // from the field above. For example, "12.5" gives 12.5, while "" gives 0.
                        decimal temp = 0;
                        decimal.TryParse(H.grossWeight, out temp);
                        data.gross_weight = temp;

                        decimal.TryParse(H.tareWeight, out temp);
                        data.tare_weight = temp;

                        decimal.TryParse(H.netWeight, out temp);
                        data.net_weight = temp;

                        decimal.TryParse(H.deductionWeight, out temp);
                        data.deduction_weight = temp;

                        decimal.TryParse(H.actualWeight, out temp);
                        data.actual_weight = temp;

                        decimal.TryParse(H.capacity, out temp);
                        data.capacity = temp;

                        decimal.TryParse(H.coefficient, out temp);
                        data.coefficient = temp;

                        decimal.TryParse(H.weighingCharges, out temp);
                        data.weighing_charges = temp;

                        decimal.TryParse(H.price, out temp);
                        data.price = temp;

                        decimal.TryParse(H.money, out temp);
                        data.money = temp;

                        data.remarks = H.remarks;
                        data.gross_pound_number = H.grossPoundNumber;
                        data.tare_pound_number = H.tarePoundNumber;
                        data.gross_weighman = H.grossWeighman;
                        data.tare_weighman = H.tareWeighman;
                        data.remarks = H.remarks;

                        // Time fields are copied as received, with no parsing or conversion.
                        data.gross_weight_time = H.grossWeightTime;
                        data.tare_weight_time = H.tareWeightTime;

                        data.first_weighing_time = H.firstWeighingTime;
                        data.second_weighing_time = H.secondWeighingTime;
                        data.weighing_time = H.weighingTime;
                        data.update_time = H.updateTime;

                        data.memo1 = H.memo1;
                        data.memo2 = H.memo2;
                        data.memo3 = H.memo3;
                        data.memo4 = H.memo4;
                        data.memo5 = H.memo5;
                        data.memo6 = H.memo6;
                        data.memo7 = H.memo7;
                        data.memo8 = H.memo8;
                        data.memo9 = H.memo9;
                        data.memo10 = H.memo10;
                        data.memo11 = H.memo11;
                        data.memo12 = H.memo12;
                        data.memo13 = H.memo13;
                        data.memo14 = H.memo14;
                        data.memo15 = H.memo15;
                        data.memo16 = H.memo16;
                        data.memo17 = H.memo17;
                        data.memo18 = H.memo18;
                        // s is the after-image of the record; it is appended to the before-image
                        // in info, and the combined text reaches the day log only when the save
                        // succeeds.
                        string s = $"下载磅单信息： {Json.ToJson(data, Json.Options.Indented) }";
                        info = info + Environment.NewLine + s;
                        // Save returns a count, and only a positive count counts as success. The
                        // platform id H.id is passed with the entity, and only then is the id
                        // queued for acknowledgement.
                        if (BLL.weight_informationBLL.Instance.Save(data, H.id) > 0)
                        {
                            nn.downSign.Add(new DownSign2Model
                            {
                                id = H.id,
                                isDownload = 1
                            });
                            LogHelper.DebugLog(s);
                            LogHelper.Trace("保存成功" + H.serialNumber + "类型");
                            DayLogBLL.Instance.WriteLog(info);
                        }
                        else
                        {
                            // Failed saves are logged but not added to nn, so they are left out of
                            // the acknowledgement.
                            LogHelper.Trace("保存失败" + H.serialNumber);
                        }
                    }

                    // No acknowledgement request is sent when nothing was saved. The payload is
                    // serialized here, before the thread starts, so the thread works on a fixed
                    // string.
                    if (nn.downSign.Count > 0)
                    {
                        nn.authorizeKey = AuthorizeKey;
                        var content = JsonConvert.SerializeObject(nn);
                        LogHelper.Trace("返回采集成功请求");
                        LogHelper.DebugLog($"上传数据:{JsonConvert.SerializeObject(nn.downSign)}");
                        // The acknowledgement runs on a background thread, so this method returns
                        // without waiting for it and process exit is not held up by it.
                        new Thread(() =>
                        {
                            this.ddz(content);
                        })
                        { IsBackground = true }.Start();
                    }
                }
                else
                {
                    GetToken();
                    errorLogger.Trace("获取本地磅单失败：" + mr1.msg);
                }
            }
            catch (Exception ex)
            {
                // Any exception, including malformed JSON or a null data list, ends here: the
                // token is requested again and the message is logged.
                GetToken();
                errorLogger.Trace("获取本地磅单失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 回传磅单信息
        /// </summary>
        [ExecutionPoint]
        private void SendBackWeightInfo(string content)
        {
            try
            {
                // The body is already-serialized JSON (such as the acknowledgement payload), and
                // the response is ignored; only exceptions are treated as failure.
                string url = string.Format("{0}{1}", platformUrl.TrimEnd('/'), dbe);
                this.Post(url, ddv(), content, true);
            }
            catch (Exception exception)
            {
                GetToken();
                errorLogger.Trace("回传磅单信息失败：" + exception.Message);
            }
        }

        /// <summary>
        /// 完成毛重关联图片上传
        /// </summary>
        [ExecutionPoint]
        private void UploadGrossPicture(byte[] picData, string serialNumber, string grossWeightTime)
        {
            try
            {
                string url = string.Format("{0}{1}", platformUrl.TrimEnd('/'), dbc);
                Dictionary<string, object> param = new Dictionary<string, object>();
                // The serial number is sent under the carNum key, together with the gross weighing
                // time and the raw picture bytes.
                param.Add("carNum", serialNumber);
                param.Add("grossWeightTime", grossWeightTime);
                param.Add("file", picData);
                // picData is passed both as a direct argument and as the "file" entry in the
                // parameter dictionary.
                string content = Post(url, picData, param);
                if (string.IsNullOrEmpty(content)) return;

                var mr1 = JsonConvert.DeserializeObject<ReturnMsg>(content);
                // A null deserialization result or any non-zero code is treated as an upload
                // failure.
                if (mr1?.code == 0)
                {
                    downloadLogger.Trace("毛重图片上传成功");
                }
                else
                {
                    errorLogger.Trace("毛重图片上传失败:" + mr1.msg);
                }
            }
            catch (Exception exception)
            {
                // Unlike the download and recharge methods, a failure here does not call GetToken.
                errorLogger.Trace("毛重图片上传失败:" + exception.Message);
            }
        }

        /// <summary>
        /// 上传报警视频和截图
        /// </summary>
        [ExecutionPoint]
        private void StartAlarmUpload()
        {//报警视频和录像上传线程
            // AlarmUploadLoop runs on a background thread, so this call returns at once and the
            // loop does not keep the process alive at exit.
            new Thread(this.AlarmUploadLoop)
            { IsBackground = true }.Start();
        }

        /// <summary>
        /// 获取报警视频和截图
        /// </summary>
        [ExecutionPoint]
        private List<AlarmFileModel> GetAlarmFiles(string serialNumber)
        {
            var list = new List<AlarmFileModel>();
            AlarmFileModel pic;
            AlarmFileModel video;

            byte[] picData;
            // The first 4, 6 and 8 characters of the serial number form nested folders;
            // "ABCDEFGH123" maps to "ABCD\ABCDEF\ABCDEFGH\". A serial number shorter than 8
            // characters makes Substring throw, and this method has no catch.
            var picName = serialNumber.Substring(0, 4) + "\\" + serialNumber.Substring(0, 6) + "\\" + serialNumber.Substring(0, 8) + "\\";
            //获取附件
            string[] pics = FileHelper.GetFiles(Path.GetFullPath(Options.TaoyiDir + "\\" + picName), serialNumber + "_*", System.IO.SearchOption.TopDirectoryOnly);
            // Only files named serialNumber_* that end in "_up.jpg" or "_side.jpg" are sent as
            // alarm images.
            foreach (string item in pics.Where(x => x.EndsWith("_up" + ".jpg") || x.EndsWith("_side" + ".jpg")))
            {
                pic = new AlarmFileModel();
                string fileName = Path.GetFileNameWithoutExtension(item);
                // Images that decode to null or zero bytes are skipped instead of being sent
                // empty.
                picData = KDImage.DecodeToBytes(item);
                if (picData == null || picData.Length == 0) continue;
                pic.Name = "Alarm";
                pic.FileBytes = picData;
                pic.FileName = fileName + ".jpg";
                pic.ContentType = "image/jpeg";
                list.Add(pic);
            }

            // Only "_dup.mp4" files are sent as alarm video. Each is read fully into memory, and a
            // read error propagates to the caller.
            foreach (string video1 in pics.Where(x => x.EndsWith("_dup" + ".mp4")))
            {
                video = new AlarmFileModel();
                string fileName = Path.GetFileNameWithoutExtension(video1);

                byte[] videoData = System.IO.File.ReadAllBytes(video1);

                video.Name = "AlarmVideo";
                video.FileBytes = videoData;
                video.FileName = fileName + ".mp4";
                video.ContentType = "video/h264";
                list.Add(video);
            }
            return list;
        }

        /// <summary>
        /// 上传预置额度充值信息
        /// </summary>
        [ExecutionPoint]
        private void UploadRecharge(RechangeInfoHisEntity recharge)
        {
            // Requests a token first when none is held, so the post below carries one.
            if (ddv().IsEmpty()) GetToken();

            // The customer is matched on Field2. If no consignee matches, nothing is uploaded and
            // the recharge record is not flagged, so it remains pending.
            var data = consigneeBll.Get(x => x.Field2 == recharge.CustName);
            if (data == null)
            {
                LogHelper.Trace(recharge.CustName + "不存在，预置信息额度不更新");
                return;
            }

            // Field9 is preferred and Field1 is the fallback when Field9 is empty; the chosen
            // value is sent under the carNum key.
            string F_CellPhone = data.Field9;
            if (F_CellPhone.IsEmpty()) F_CellPhone = data.Field1;
            // updatedAmount is the balance before this recharge: CurrentAmount 500 with
            // RechangeValue 200 sends 300. presetType is always 0.
            var param = new Dictionary<string, object>()
            {
                { "carNum",  F_CellPhone},
                { "reChargeAmount", recharge.RechangeValue},
                { "presetType", 0 },
                { "idStr", recharge.F_HisId},
                { "updatedAmount", (recharge.CurrentAmount - recharge.RechangeValue)},
                { "memo1", recharge.Memo2},
            };

            try
            {
                string url = string.Format("{0}{1}", platformUrl.TrimEnd('/'), dbs);
                var jsonData = this.Post(url, ddv(), param, false, false);
                if (string.IsNullOrEmpty(jsonData)) return;
                var jsonResult = Newtonsoft.Json.Linq.JObject.Parse(jsonData);
                // The code is compared as text. On success the history record is flagged through
                // "uptreansfalg", so the upload is recorded locally only after the platform
                // accepts it.
                if (jsonResult["code"].ToString() == "0")
                {
                    RechangeInfoHisBLL.Instance.Execute("uptreansfalg", recharge.F_HisId);
                    downloadLogger.Trace("预置额度更新成功");
                }
                else
                {
                    GetToken();
                    errorLogger.Trace("预置额度更新失败：" + jsonResult["msg"]?.ToString());
                }
            }
            catch (Exception exception)
            {
                GetToken();
                errorLogger.Trace("预置额度更新失败：" + exception.Message);
            }
        }

        /// <summary>
        /// 下载预置车牌照片
        /// </summary>
        [ExecutionPoint]
        private void DownloadPlanPicture(string url, string fileName, string PlanID)
        {
            try
            {
                // The remote image is saved as a thumbnail bounded by 1280x1024. Success is judged
                // only by whether the file exists afterwards.
                ImageHelper.MakeRemoteThumbnailImage(url, fileName, 1280, 1024);
                if (System.IO.File.Exists(fileName))
                {
                    BLL.car_planBLL.Instance.Execute("uppicsucessflag", new object[] { PlanID });
                }
                else
                {
                    LogHelper.Error("图片下载错误，不存在文件", new object[] { url, fileName, PlanID });
                }
            }
            catch (Exception ex)
            {
                // An exception during download or resizing sets the failure flag for the plan.
                BLL.car_planBLL.Instance.Execute("uppicfailmsgflag", new object[] { PlanID });
                LogHelper.Error("下载预置计划解析异常", new object[] { ex });
            }
        }

        /// <summary>
        /// 下载预置车辆照片
        /// </summary>
        [ExecutionPoint]
        private void DownloadCarPictures(string carNumber)
        {
            string url = string.Format("{0}{1}", this.platformUrl.TrimEnd('/'), this.ddl);
            var param = new Dictionary<string, object>
            {
               { "carNum", carNumber }
            };

            // CheckTokenV1 runs before the request, so the post below uses the current token.
            CheckTokenV1();
            string content = Weighing.Comm.HttpHelper.Post(url, ddv(), param, false, false);
            if (content.IsEmpty())
            {
                LogHelper.Error("预置车辆照片下载失败！RequestUrl： {0}", new object[] { url });
                return;
            }
            LogHelper.Debug("预置车辆照片下载接口returnData： " + content, new object[] { });
            // When the response text contains "invalid token", the stored token is cleared with an
            // empty string and downloadPic is called for this car number; the same content is then
            // parsed below.
            if (content.Contains("invalid token"))
            {
                this.ddv(string.Empty);
                downloadPic(carNumber);
            }
            CarPlanImage carPlanImage = Json.ToObject<CarPlanImage>(content);
            if (carPlanImage != null && carPlanImage.code == 0)
            {
                if (carPlanImage.data.imageList.Count > 0)
                {
                    int num = 0;
                    foreach (var image in carPlanImage.data.imageList)
                    {
                        // Pictures for each car number go into their own folder under PicturePath,
                        // created on first use.
                        string dirPath = Options.PicturePath + "\\" + carNumber + "\\";
                        if (!Directory.Exists(dirPath))
                        {
                            Directory.CreateDirectory(dirPath);
                        }
                        string fileName = dirPath + carNumber + "_" + image.filename;
                        // The file name comes from the platform, so the combined path is checked
                        // to stay inside dirPath. For example, "..\x.jpg" resolves outside the
                        // folder and is only logged.
                        if (!IsPathWithinFolder(dirPath, fileName))
                        {
                            LogHelper.Error("图片文件名无效：{0}", new object[] { image.filename });
                        }
                        else if (!System.IO.File.Exists(fileName))
                        {
                            LogHelper.Debug("判断文件【{0}】，不存在 开启线程去下载图片！", new object[] { image.url, fileName });
                            // The download runs on the thread pool and is not awaited. fileName is
                            // declared inside the loop, so each task captures its own path.
                            Task.Run(delegate
                            {
                                this.DownloadPlanPicture(image.url, fileName, carNumber);
                            });
                        }
                        // num counts every image, including rejected and already present ones. It
                        // reaches Count on the last iteration, so the success flag is set once all
                        // downloads have been queued, without waiting for them to finish.
                        num++;
                        if (num >= carPlanImage.data.imageList.Count && num > 0)
                        {
                            BLL.car_planBLL.Instance.Execute("uppicsucessflag", new object[] { carNumber });
                        }
                    }
                }
                else
                {
                    // An empty image list marks the plan's picture download as failed.
                    BLL.car_planBLL.Instance.Execute("uppicfailmsgflag", new object[] { carNumber });
                }
            }
        }

        /// <summary>
        /// 下载预置车辆照片(待处理预置信息)
        /// </summary>
        [ExecutionPoint]
        private void DownloadPlanCarPictures(string PlanID, string carNumber)
        {
            string url = string.Format("{0}{1}", platformUrl.TrimEnd('/'), ddl);
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("carNum", carNumber);
            CheckTokenV1();
            string content = Post(url, ddv(), param, false, false);
            if (content.IsEmpty())
            {
                LogHelper.Error("预置车辆照片下载失败！RequestUrl： {0}", new object[] { url });
                return;
            }
            downloadLogger.Trace("预置车辆照片下载接口returnData： " + content);
            if (content.Contains("invalid token"))
            {
                ddv(string.Empty);
                downloadPic(PlanID, carNumber);
            }
            var data = Json.ToObject<CarPlanImage>(content);
            if (data != null && data.code == 0)
            {
                if (data.data.imageList.Count > 0)
                {
                    foreach (var item in data.data.imageList)
                    {
                        // Files are grouped by the first 4, 6 and 8 characters of PlanID; a PlanID
                        // shorter than 8 characters makes Substring throw.
                        string strPath = Options.PicturePath + PlanID.Substring(0, 4) + "\\" + PlanID.Substring(0, 6) + "\\" + PlanID.Substring(0, 8) + "\\";
                        if (!Directory.Exists(strPath))
                        {
                            Directory.CreateDirectory(strPath);
                        }
                        string path = strPath + PlanID + "_" + item.filename;
                        // Platform-supplied names that resolve outside strPath are skipped, and
                        // the remaining images are still processed.
                        if (!IsPathWithinFolder(strPath, path))
                        {
                            LogHelper.Error("图片文件名无效：{0}", new object[] { item.filename });
                            continue;
                        }
                        if (!System.IO.File.Exists(path))
                        {
                            LogHelper.Debug("判断文件【{0}】，不存在 开启线程去下载图片！", new object[] { item.url, path });
                            ddv(item.url, path, carNumber.ToString());
                        }
                        else
                        {
                            // An image already on disk counts as done: the car plan gets the
                            // success flag, and the weighing record for PlanID is updated through
                            // "upcarnumberpic".
                            BLL.car_planBLL.Instance.Execute("uppicsucessflag", new object[] { carNumber });
                            BLL.weight_informationBLL.Instance.Execute("upcarnumberpic", new object[] { PlanID });
                        }
                    }
                }
                else
                {
                    BLL.car_planBLL.Instance.Execute("uppicfailmsgflag", new object[] { carNumber });
                }
            }
        }

        /// <summary>
        /// 判断文件路径是否位于指定目录内
        /// </summary>
        private static bool IsPathWithinFolder(string folder, string path)
        {
            try
            {
                // Both paths are normalized with GetFullPath, so ".." segments are resolved before
                // they are compared.
                string basePath = Path.GetFullPath(folder);
                // A trailing separator is required so that a folder "...\car" does not match a
                // sibling path such as "...\car2\x.jpg".
                if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    basePath += Path.DirectorySeparatorChar;
                }
                // The comparison ignores case.
                return Path.GetFullPath(path).StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                // Paths that GetFullPath rejects, such as names with invalid characters, count as
                // outside the folder.
                return false;
            }
        }

        /// <summary>
        /// 获取下一次预置同步时间
        /// </summary>
        [ExecutionPoint]
        private string GetNextSyncTime()
        {
            return nextSyncTime;
        }

        /// <summary>
        /// 设置下一次预置同步时间
        /// </summary>
        [ExecutionPoint]
        private void SetNextSyncTime(string value)
        {
            this.nextSyncTime = value;
        }

        /// <summary>
        /// 获取当前用户授权码
        /// </summary>
        [ExecutionPoint]
        private string GetAuthorizeKey()
        {
            // The key is logged only as empty or "******". ddm is replaced on every call with the
            // result of LicenseManage.DESEnCode applied to LicenseManage.GetauthorizeKey.
            LogHelper.Trace("AuthorizeKeyHash:" + (string.IsNullOrEmpty(ddm) ? string.Empty : "******"));
            ddm = LicenseManage.DESEnCode(LicenseManage.GetauthorizeKey());

            LogHelper.Trace("authorizeKey:" + (string.IsNullOrEmpty(ddm) ? string.Empty : "******"));
            LogHelper.Trace("AuthorizeKey:" + (string.IsNullOrEmpty(ddm) ? string.Empty : "******"));
            return ddm;
        }

        /// <summary>
        /// 获取服务地址
        /// </summary>
        [ExecutionPoint]
        private string GetServiceUrl()
        {
            return this.serviceUrl;
        }

        /// <summary>
        /// 设置服务地址
        /// </summary>
        [ExecutionPoint]
        private void SetServiceUrl(string value)
        {
            // Null, empty or whitespace input is ignored and the previous URL is kept.
            if (!string.IsNullOrWhiteSpace(value))
            {
                if (!value.StartsWith("http://") && !value.StartsWith("https://"))
                {
                    value = "http://" + value;
                }
                this.serviceUrl = value;
            }
        }

        /// <summary>
        /// 获取单例
        /// </summary>
        [ExecutionPoint]
        private static DownloadData GetInstance()
        {
            // Double-checked locking: the outer check avoids taking the lock once the instance
            // exists, and the inner check stops two threads that both passed the outer check from
            // each creating an instance.
            if (singleton == null)
            {
                lock (singletonLock)
                {
                    if (singleton == null)
                    {
                        singleton = new DownloadData();
                    }
                }
            }
            return singleton;
        }

        #region V1
        /// <summary>
        /// 获取令牌V1
        /// </summary>
        [ExecutionPoint]
        private string GetTokenV1Code()
        {
            return TokenV1.Code;
        }

        /// <summary>
        /// 保存令牌V1
        /// </summary>
        [ExecutionPoint]
        private void SetTokenV1Code(string value)
        {
            TokenV1.Code = value;
        }
        #endregion

        #region V2
        /// <summary>
        /// 获取令牌V2
        /// </summary>
        [ExecutionPoint]
        private string GetTokenV2Code()
        {
            return TokenV2.Code;
        }

        /// <summary>
        /// 保存令牌V2
        /// </summary>
        [ExecutionPoint]
        private void SetTokenV2Code(string value)
        {
            TokenV2.Code = value;
        }
        #endregion

        /// <summary>
        /// 是否需要与云端同步状态
        /// </summary>
        [ExecutionPoint]
        private bool IsCloudCheckNeeded()
        {
            // A cloud status check is needed when either the first-weigh check or loading-status
            // updates from the cloud is enabled.
            return Options.FirstWeighCheckNeeded || Options.UpdateLoadingStatusFromCloud;
        }
    }
}
