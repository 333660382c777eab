/*
 * Uploads pending weighing records for the configured station to a remote service. For each row it
 * first posts the matching picture files to the picture endpoint and collects the returned paths.
 * It then posts a JSON record carrying up to four of those paths to the data endpoint. A 1-second
 * WinForms timer starts a background load about once a minute, and the shared isDataLoading flag
 * and dataTimeOutCount in PublicUploadDataCommClass skip a start while a load is still flagged. A
 * reply of "000000" sets the row's UploadState to 1, and an exception sets its memo_fgz to 2. The
 * instance field pictureUrls passes paths from UpLoadFile to FsUpLoadData, so one record is
 * handled at a time.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Weighing.Pribera;

namespace Weighing.BLL.UpDownLoad
{
    /// <summary>
    /// 福州常规治超数据上传
    /// </summary>
    [Aop]
    public class UpLoadFgzcData : PostBase
    {
        /// <summary>
        /// This timer runs on the UI message loop, so ticks fire only while the creating thread
        /// pumps messages. The upload work itself is moved to a background thread.
        /// </summary>
        System.Windows.Forms.Timer timer;
        string lastResponse;
        /// <summary>
        /// Holds the paths returned by the picture service for the record being uploaded. It is
        /// cleared in UpLoadFile and read afterwards by FsUpLoadData, so its contents belong to the
        /// latest UpLoadFile call.
        /// </summary>
        List<string> pictureUrls;
        public UpLoadFgzcData()
        {
            pictureUrls = new List<string>();
            // Settings are loaded before the timer starts and before the first LoadDate, because
            // the queries and URLs below read them from PublicUploadDataCommClass.
            PublicUploadDataCommClass.GetPublicUploadDataCommSysSetting();
            timer = new System.Windows.Forms.Timer();
            timer.Tick += new EventHandler(Timer_Tick);
            timer.Interval = 1000;
            timer.Enabled = true;
            // The first load runs synchronously on the constructing thread and outside any try
            // block, so its exceptions reach the caller. It also does not set isDataLoading.
            this.LoadDate();
        }

        void Timer_Tick(object sender, EventArgs e)
        {
            // count wraps to 0 after 36000 ticks, about ten hours at 1000 ms. Because 36000 is a
            // multiple of 60, the one-minute rhythm is not broken.
            if (PublicUploadDataCommClass.count == 36000)
            {
                PublicUploadDataCommClass.count = 0;
            }
            // Every 60th tick, about once a minute, is a check point.
            if (PublicUploadDataCommClass.count % 60 == 0)
            {
                if (!PublicUploadDataCommClass.isDataLoading)
                {
                    PublicUploadDataCommClass.dataTimeOutCount = 0;
                    PublicUploadDataCommClass.isDataLoading = true;
                    new System.Threading.Thread(LoadDateThread) { IsBackground = true }.Start();
                }
                // Watchdog for a load that never finishes. dataTimeOutCount is 1 after the
                // starting check and grows by one per check, so it exceeds 10 at the eleventh
                // later check, about 11 minutes on. The flag is then cleared, and the next check a
                // minute later starts a new thread.
                if (PublicUploadDataCommClass.dataTimeOutCount > 10)
                {
                    PublicUploadDataCommClass.dataTimeOutCount = 0;
                    PublicUploadDataCommClass.isDataLoading = false;
                }
                PublicUploadDataCommClass.dataTimeOutCount++;
            }
            PublicUploadDataCommClass.count++;
        }

        void LoadDateThread()
        {
            try
            {
                LoadDate();
            }
            catch (Exception ex)
            {
                // Only the message is logged, and any rows left in this pass are skipped.
                PublicUploadDataCommClass.logTrace.Error(ex.Message);
            }
            finally
            {
                // Cleared in finally so that a failed load still lets the next check point start
                // another one.
                PublicUploadDataCommClass.isDataLoading = false;
            }
        }

        void LoadDate()
        {
            string select = string.Empty;
            switch (DatabaseHelper.DbType)
            {
                case DatabaseType.SqlServer:
                    // SQL Server and the default case take the pending records weighed today. The
                    // ODBC cases take every pending record, whatever its time. Newest records go
                    // first.
                    select = "select * from weight_information where WeightDateTime> '" + DateTime.Now.ToString("yyyy-MM-dd") + "' and UploadState = 0 and memo_fgz!='1' and Station ='" + PublicUploadDataCommClass.stationId + "' order by WeightDateTime desc";
                    break;
                case DatabaseType.ODBC_KDW:
                    select = "select * from weight_information where UploadState = 0 and memo_fgz!='1' and Station ='" + PublicUploadDataCommClass.stationId + "' order by WeightDateTime desc";
                    break;
                case DatabaseType.ODBC_MYSQL:
                    select = "select * from weight_information where UploadState = 0 and memo_fgz!='1' and Station ='" + PublicUploadDataCommClass.stationId + "' order by WeightDateTime desc";
                    break;
                default:
                    select = "select * from weight_information where WeightDateTime> '" + DateTime.Now.ToString("yyyy-MM-dd") + "' and UploadState = 0 and memo_fgz!='1' and Station ='" + PublicUploadDataCommClass.stationId + "' order by WeightDateTime desc";
                    break;
            }
            var dt = weight_informationBLL.Instance.GetDataTable(select);

            // Rows are uploaded one after another on this thread, newest first. When IsUpLoadData
            // is false, every row is skipped, but the query still runs.
            foreach (DataRow dr in dt.Rows)
            {
                if (PublicUploadDataCommClass.IsUpLoadData == false)
                {
                    continue;
                }
                // Only the number is passed, so the row is read again through
                // PublicUploadGetDataRow before upload.
                this.FsUpLoadData(dr["WEIGHINFO"].ToString());
            }
        }

        /// <summary>
        /// 根据过车编号，上传过车数据，及图片
        /// </summary>
        /// <param name="SN">过车编号</param>
        public void FsUpLoadData(string SN)
        {
            // A number for which no row comes back is ignored silently.
            DataRow dr = PublicUploadDataCommClass.PublicUploadGetDataRow(SN);
            if (dr != null)
            {
                FsUpLoadData(dr);
            }
        }

        /// <summary>
        /// Returns true only when the service replies exactly "000000" and the update changes at
        /// least one row; every other outcome returns false.
        /// </summary>
        public bool FsUpLoadData(DataRow dr)
        {
            var sn = dr["WEIGHINFO"].ToString();
            try
            {
                // Pictures go first because the record must carry their returned paths. Only a
                // null list stops here; ret and msg are not checked, so a record whose pictures
                // failed or were missing is still posted with its pic fields unset.
                var fileList = UpLoadFile(sn);
                PublicUploadDataCommClass.logTrace.Trace($"生成的文件数量为：{pictureUrls.Count} ");
                if (fileList == null)
                {
                    PublicUploadDataCommClass.logTrace.Trace("生成的文件数量为：0。上传其它图片失败");
                    return false;
                }
                var param = new UpLoadFgzcDataEntry.RequestParameter();
                param.carPlateNum = dr["CarName"].ToString();
                param.carType = string.Empty;
                param.carLogo = string.Empty;
                // Field<decimal> throws when Weight is DBNull or not a decimal, and the catch
                // below then marks the row.
                param.weight = Convert.ToDouble(dr.Field<decimal>("Weight"));
                param.speed = 0;
                // laneNum must convert to an int, or the catch marks the row.
                param.trackNo = Convert.ToInt32(PublicUploadDataCommClass.laneNum);
                param.wheelsNum = 0;
                string axleCountString = dr.Field<string>("cl");
                if (axleCountString != null)
                {
                    // A value such as "6轴" becomes 6. Text that is not a number after 轴 is removed
                    // throws FormatException and goes to the catch, and a null cl leaves axle
                    // unset.
                    param.axle = Convert.ToInt32(axleCountString.Replace("轴", string.Empty));
                }
                param.axleSplace = 0;
                // The returned paths fill pic1 to pic4 in the order their uploads succeeded. Any beyond
                // the fourth are not sent.
                if (pictureUrls.Count > 0)
                {
                    param.pic1 = pictureUrls[0];
                }
                if (pictureUrls.Count > 1)
                {
                    param.pic2 = pictureUrls[1];
                }
                if (pictureUrls.Count > 2)
                {
                    param.pic3 = pictureUrls[2];
                }
                if (pictureUrls.Count > 3)
                {
                    param.pic4 = pictureUrls[3];
                }
                param.weightTime = dr["WeightDateTime"].ToString();
                param.equipMonitor = new UpLoadFgzcDataEntry.equipMonitor();
                param.equipMonitor.monitorName = "地磅";
                param.equipMonitor.monitorAddress = string.Empty;
                param.equipMonitor.longitude = string.Empty;
                param.equipMonitor.latitude = string.Empty;
                // The JSON becomes the value of a form field named requestParameter and is
                // appended as it is.
                var requestParameter = JsonConvert.SerializeObject(param);

                PublicUploadDataCommClass.logTrace.Trace($"上传的数据到：{PublicUploadDataCommClass.DataUrl}， 上传的数据是：{requestParameter}");
                //发送请求数据
                var responseStream =
                 this.Post(PublicUploadDataCommClass.DataUrl, $"requestParameter={requestParameter}", true);
                PublicUploadDataCommClass.logTrace.Trace($"返回的值是：{responseStream} ");
                if (!string.IsNullOrEmpty(responseStream))
                {
                    // Any other non-empty reply is only logged, and an empty or null reply does
                    // nothing. In both cases the row keeps UploadState 0 and is selected again on
                    // a later pass while the query still matches it.
                    if (responseStream == "000000")
                    {
                        string sql = string.Format("update weight_information set UploadTime = '{0}',UploadState = 1 where WEIGHINFO = '{1}' ",
                        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), sn);
                        // Stamps the upload time as yyyy-MM-dd HH:mm:ss and keys the update on
                        // WEIGHINFO. Zero affected rows counts as failure even though the service
                        // accepted the record.
                        if (weight_informationBLL.Instance.Execute(sql) > 0)
                        {
                            PublicUploadDataCommClass.logTrace.Trace($"{sn}:数据更新数据库成功");
                            return true;
                        }
                        else
                        {
                            PublicUploadDataCommClass.logTrace.Trace($"{sn}:数据更新数据库失败");
                        }
                    }
                    else
                    {
                        PublicUploadDataCommClass.logTrace.Trace($"上传的值周返回的是：{responseStream},上传的数据错误修改数据库为不上传状态 ");
                    }
                }
            }
            catch (Exception ex)
            {
                PublicUploadDataCommClass.logTrace.Error($"上传的值周返回的是：{ex.Message},上传的数据错误修改数据库为不上传状态 ");
                // On any exception, memo_fgz is set to 2 and UploadTime is stamped, while
                // UploadState is left as it was.
                string sql = string.Format("update weight_information set memo_fgz='{0}',UploadTime = '{1}' where WEIGHINFO = '{2}' ",
                    2, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), sn);
                weight_informationBLL.Instance.Execute(sql);
            }
            return false;
        }

        //生成文件
        protected UpLoadDgzcDataModel.FileList UpLoadFile(string SN, bool islogin = false)
        {
            // Cleared first so that paths from the previous record are not sent with this one.
            pictureUrls.Clear();
            var fileList = new UpLoadDgzcDataModel.FileList();
            //首先查看
            DataRow dr = PublicUploadDataCommClass.PublicUploadGetDataRow(SN);
            if (dr == null)
            {
                // ret 3 reports missing data or pictures, ret 2 an error, and UploadPicture sets
                // ret 1 on success.
                fileList.ret = 3;
                fileList.msg = string.Format("服务器找不到过车编号{0}的数据", SN);
                return fileList;
            }
            try
            {
                //获取图片文件路径
                string picturesFile = PublicUploadDataCommClass.PicturePath + SN.Substring(0, 4) + "/" + SN.Substring(0, 6) + "/" + SN.Substring(0, 8) + "/";
                if (!System.IO.Directory.Exists(picturesFile))
                {
                    // A missing folder is created, after which the search finds nothing and ret 3
                    // is returned.
                    System.IO.Directory.CreateDirectory(picturesFile);
                }
                string[] files = FileHelper.GetFiles(picturesFile, SN + ".*", System.IO.SearchOption.TopDirectoryOnly); ;
                if (files == null || files.Length == 0)
                {
                    fileList.ret = 3;
                    fileList.msg = string.Format(@"{0}：该过车编号没有匹配到图片", SN);
                    return fileList;
                }
                PublicUploadDataCommClass.logTrace.Trace("准备开始上传过车数据....                  该过车编号匹配到图片文件：" + files.Length + "张");
                // Each file is tested as close-up, then panoramic, then snapshot, and counts once;
                // the close-up test ignores case and the other two do not. A file is uploaded
                // unless Files already holds its type with a null value. UploadPicture stores only
                // non-null entries, so a second file of one type is uploaded too, replaces the
                // earlier entry and adds another path. ret and msg reflect the last upload
                // attempt.
                foreach (var file in files)
                {
                    if (file.ToLower().IndexOf(UpLoadDgzcDataModel.FileEnum.CloseUp.ToString().ToLower()) > -1)//近景图片
                    {
                        if (!fileList.Files.Any(x => x.Key == UpLoadDgzcDataModel.FileEnum.CloseUp && x.Value == null))//为空项
                        {
                            PublicUploadDataCommClass.logTrace.Trace($"匹配到近景图片：{file}");
                            this.UploadPicture(file, UpLoadDgzcDataModel.FileEnum.CloseUp, SN, ref fileList);
                            continue;
                        }
                    }
                    if (file.Contains("P_1") && file.Contains("COM1"))//全景图片
                    {
                        if (!fileList.Files.Any(x => x.Key == UpLoadDgzcDataModel.FileEnum.Panoramic && x.Value == null))//为空项
                        {
                            PublicUploadDataCommClass.logTrace.Trace($"匹配到全景图片：{file}");
                            this.UploadPicture(file, UpLoadDgzcDataModel.FileEnum.Panoramic, SN, ref fileList);
                            continue;
                        }
                    }
                    if (file.Contains("Cap"))//抓拍图片
                    {
                        if (!fileList.Files.Any(x => x.Key == UpLoadDgzcDataModel.FileEnum.SnapCamera && x.Value == null))//为空项
                        {
                            PublicUploadDataCommClass.logTrace.Trace($"匹配到抓拍图片：{file}");
                            this.UploadPicture(file, UpLoadDgzcDataModel.FileEnum.SnapCamera, SN, ref fileList);
                            continue;
                        }
                    }
                    // Reached by files that match no type or whose type test blocked them.
                    PublicUploadDataCommClass.logTrace.Trace($"忽略的图片文件：{file}");
                }
            }
            catch (Exception ex)
            {
                fileList.ret = 2;
                fileList.msg = string.Format(@"{0}：生成图片异常——{1}", SN, ex.Message);
                return fileList;
            }
            return fileList;
        }

        //传图片web服务器
        private void UploadPicture(string picpath, UpLoadDgzcDataModel.FileEnum fileType, string SN, ref UpLoadDgzcDataModel.FileList fileList)
        {
            byte[] byteResume = null;
            string name = string.Empty;
            // UpLoadFile passes only CloseUp, Panoramic and SnapCamera, so within this file the
            // jpg branch is the one taken.
            if (fileType == UpLoadDgzcDataModel.FileEnum.Video)
            {
                byteResume = StaticClass.FileToByte(picpath);
                name = SN + string.Format("_{0}{1}", fileType.ToString(), ".avi");//文件名称，事件细节中取名规则(ID+.avi),统一用"xxx.avi"来命名
            }
            else
            {
                byteResume = KDImage.DecodeToBytes(picpath);
                // The name is the number, an underscore and the type name, so ABCDEFGH123 as
                // CloseUp becomes ABCDEFGH123_CloseUp.jpg.
                name = SN + string.Format("_{0}{1}", fileType.ToString(), ".jpg");//文件名称，事件细节中取名规则(ID+.jpg),统一用"xxx.jpg"来命名
            }
            UpLoadFgzcDataEntry.ReturnDataMsg retrnFileModel = this.PostPicture(name, byteResume, byteResume.Length);//上传图片到服务器
            // PostPicture returns null when the post threw or returned null.
            if (retrnFileModel == null)
            {
                fileList.ret = 2;
                fileList.msg = string.Format("描述：{0}文件上传失败——{1}", SN, "云存储返回结果异常");
                return;
            }
            if (retrnFileModel.succeed)//图片上传成功
            {
                if (retrnFileModel != null)
                {
                    fileList.ret = 1;
                    fileList.msg = "描述：文件上传成功";
                    if (fileList.Files == null)
                    {
                        fileList.Files = new Dictionary<UpLoadDgzcDataModel.FileEnum, UpLoadDgzcDataModel.FileModel>();
                    }
                    UpLoadDgzcDataModel.FileModel newFileModel = new UpLoadDgzcDataModel.FileModel();
                    newFileModel.FileName = name;
                    newFileModel.FilePath = retrnFileModel.path.ToString();
                    // Paths are appended in upload order, and that order decides pic1 to pic4 in
                    // FsUpLoadData.
                    pictureUrls.Add(newFileModel.FilePath);
                    fileList.Files[fileType] = newFileModel;
                }
            }
            else
            {
                // A failed upload only sets ret and msg, and paths from earlier uploads stay in
                // pictureUrls.
                fileList.ret = 2;
                fileList.msg = string.Format("描述：{0}文件上传失败——{1}", SN, retrnFileModel.resultMsg);
            }
        }

        /// <summary>
        /// 上传以文件形式
        /// </summary>
        private UpLoadFgzcDataEntry.ReturnDataMsg PostPicture(string picname, byte[] fileByte, long picLength)
        {
            Dictionary<string, object> dicUploadPara = new Dictionary<string, object>();
            dicUploadPara["fileName"] = picname;

            // fileLen is added only for a positive length, while fileName is always sent.
            if (picLength > 0)
            {
                dicUploadPara["fileLen"] = picLength;
            }
            PublicUploadDataCommClass.logTrace.Trace($"开始上传图片，文件字节长度：{fileByte.Length}，图片上传的地址：{PublicUploadDataCommClass.pictureUrl}");
            string strReturn = null;
            try
            {
                strReturn = this.Post(PublicUploadDataCommClass.pictureUrl, fileByte, dicUploadPara);
                // Keeps the raw reply on the instance as well as returning it parsed.
                lastResponse = strReturn;
                PublicUploadDataCommClass.logTrace.Trace("返回的值是：" + strReturn);

            }
            catch (Exception ex)
            {
                // strReturn is still null here, so only the exception message is logged and null
                // is returned.
                PublicUploadDataCommClass.logTrace.Trace($"获取返回的值--{strReturn}{ex.Message}");
            }
            if (strReturn == null)
            {
                return null;
            }
            // Parsing runs outside the try, so a reply that is not valid JSON for ReturnDataMsg
            // throws to the caller. It then ends in UpLoadFile's catch as ret 2.
            return JsonConvert.DeserializeObject<UpLoadFgzcDataEntry.ReturnDataMsg>(strReturn);
        }


    }
}
