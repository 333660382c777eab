/*
 * Pushes weighing records from this weighbridge to a remote platform as JSON over HTTP, and keeps
 * a per-record upload state in the local store. The save, edit, obsolete and delete hooks all lead
 * to UploadWeighInfo, which chooses add, update, cancel or delete from the record's status and its
 * stored was-added flag. Pictures go through UploadPictures, which keeps a running count of the
 * pictures already sent. Every platform call passes through PostWithToken, which first makes sure
 * the single cached RKToken is valid. ReUpload is the retry path: it clears error states if more
 * than 300 seconds have passed since the last reset, then re-sends pending records and pictures. A
 * reply code of 200 counts as success; any other outcome leaves the record marked Fail or
 * NoAnswer.
 */
using Newtonsoft.Json;

using System;
using System.Dynamic;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using System.IO;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.Web;

using Weighing;
using Weighing.BLL;
using Weighing.Entity;


namespace Customize.TaltaRio
{
    /// <summary>
    /// Overrides the CustomizerBase hooks for saving, editing, obsoleting and deleting weighing
    /// data, plus the re-upload action and the grid context menu.
    /// </summary>
    [CustomizeKey("990DAC87-11D2-4D09-85DD-2F450AB5CF5F", "示例客户")]
    public class TaltaRio : CustomizerBase
    {
        /// <summary>
        /// Private, so the static Instance is the only object this class creates, and every hook,
        /// menu click and background task shares its token cache, reset timer and settings.
        /// </summary>
        private TaltaRio()
        {
        }

        /// <summary>
        /// 数据同步key
        /// </summary>
        private string apiDomain;
        /// <summary>
        /// 对接中台的appKey
        /// </summary>
        private string appKey = ay.py(1558585599);
        /// <summary>
        /// 对接中台的appSecret
        /// </summary>
        private string appSecret = ay.py(1558585572);
        /// <summary>
        /// 获取平台Token的接口路径
        /// </summary>
        private readonly string apiCreateToken = ay.py(1558585491);
        /// <summary>
        /// 该地磅的过磅数据单次新增推至平台的接口路径
        /// </summary>
        private readonly string apiAddWeighInfo = ay.py(1558585485);
        /// <summary>
        /// 该地磅的过磅数据单次更新推至平台的接口路径
        /// </summary>
        private readonly string apiUpdateWeighInfo = ay.py(1558585518);
        /// <summary>
        /// 该地磅的过磅数据单次撤销推至平台的接口路径
        /// </summary>
        private readonly string apiCancelWeighInfo = ay.py(1558586190);
        /// <summary>
        /// 该地磅的过磅数据单次删除推至平台的接口路径
        /// </summary>
        private readonly string apiDeleteWeighInfo = ay.py(1558586222);
        /// <summary>
        /// 上传该单过磅照片的接口路径
        /// </summary>
        private readonly string apiUploadWeighPic = ay.py(1558586126);

        /// <summary>
        /// 用于计算过期时间
        /// </summary>
        private DateTime lastResetTime;

        /// <summary>
        /// 正在处理上传的单据
        /// </summary>
        private readonly List<string> uploadingSerialNumbers = new List<string>();

        /// <summary>
        /// 访问平台的Token
        /// </summary>
        private readonly RKToken platformToken = new RKToken();

        /// <summary>
        /// 维护称重数据
        /// </summary>
        private readonly weight_informationBLL weighBll = weight_informationBLL.Instance;

        /// <summary>
        /// 单例
        /// </summary>
        public static readonly TaltaRio Instance = new TaltaRio();

        /// <summary>
        /// The setter replaces the default set by the field initializer; RequestToken needs this
        /// value, AppSecret and ApiDomain all to be non-blank.
        /// </summary>
        [Option("TaltaRioAppKey")]
        public string AppKey
        {
            get => appKey;
            set => appKey = value;
        }
        [Option("TaltaRioAppSecret")]
        public string AppSecret
        {
            get => appSecret;
            set => appSecret = value;
        }
        /// <summary>
        /// The backing field has no default, so until this option is set every add, update, cancel,
        /// delete and picture call sends nothing and returns false.
        /// </summary>
        [Option("TaltaRioApiDomain")]
        public string ApiDomain
        {
            get => apiDomain;
            set => apiDomain = value;
        }

        /// <summary>
        /// Each endpoint path is appended to ApiDomain after slashes are trimmed from both ends of
        /// the domain, so a domain entered with or without a final slash gives the same URL.
        /// </summary>
        public string ApiCreateToken => apiCreateToken;

        public string ApiAddWeighInfo => apiAddWeighInfo;

        public string ApiUpdateWeighInfo => apiUpdateWeighInfo;

        public string ApiCancelWeighInfo => apiCancelWeighInfo;

        public string ApiDeleteWeighInfo => apiDeleteWeighInfo;

        public string ApiUploadWeighPic => apiUploadWeighPic;

        /// <summary>
        /// 当前操作者
        /// </summary>
        public string CurrentOperator => UserLoginManager.UserName;

        /// <summary>
        /// 称重作废后上传称重数据
        /// </summary>
        /// <param name="serialNumber"></param>
        public override void AfterWeighDataObsoleted(string serialNumber)
        {
            // Runs on the calling thread, so this hook returns only after the platform call has
            // finished or failed.
            ResetAndUpload(serialNumber);
        }

        /// <summary>
        /// 称重删除后上传称重数据
        /// </summary>
        /// <param name="serialNumber"></param>
        public override void AfterWeighDataDeleted(string serialNumber)
        {
            ResetAndUpload(serialNumber);
        }

        /// <summary>
        /// 称重编辑后上传称重数据
        /// </summary>
        /// <param name="serialNumber"></param>
        public override void AfterWeighDataEdited(string serialNumber)
        {
            ResetAndUpload(serialNumber);
        }
        private void ResetAndUpload(string sn)
        {
            // Sets the upload state to 0 before sending, so if the send below writes nothing, the
            // stored state no longer shows the previous send's outcome.
            weighBll.SetZcUploadState(sn, 0);
            UploadWeighInfo(sn);
        }

        /// <summary>
        /// 保存流程中预处理
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public override CustomizeResponse BeforeSavingInProcess(WeighDataSaveEventArgs args)
        {
            var d = args.DataDic;
            if (d != null && d.Count() > 0)
            {
                // These two keys are the same field keys that SetWasAdded and
                // SetUploadedPictureCount write, so data saved from this dictionary carries
                // neither the was-added flag nor the count of pictures already sent.
                var fieldNames = new string[]
                {
                   ay.py(1558629397),
                   ay.py(1558633127)
                };
                foreach (var fieldName in fieldNames)
                {
                    if (d.ContainsKey(fieldName))
                    {
                        d.Remove(fieldName);
                        TraceLog(fieldName + ay.py(1558586155));
                    }
                }
            }

            // Returns null in every case, whether or not a key was removed.
            return null;
        }

        /// <summary>
        /// 过磅保存后自定义处理
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <returns></returns>
        public override CustomizeSavedResponse ProcessAfterSaving(string serialNumber)
        {
            // Runs the upload on a thread-pool task and returns at once, so saving is not held up
            // by the network; the task's result is discarded.
            Task.Run(() => { UploadWeighInfo(serialNumber); });
            return null;
        }

        /// <summary>
        /// 重新上传
        /// </summary>
        public override void ReUpload()
        {
            try
            {
                // Called first, so any states it resets are already in place when the pending
                // lists below are read.
                ResetErrorStates();

                // Each returned serial number is sent in turn on this thread, so one slow platform
                // call delays the rest.
                foreach (var item in weighBll.GetZcUploadSerialNumbers(100, false))
                {
                    if (!uploadingSerialNumbers.Contains(item))
                    {
                        UploadWeighInfo(item);
                    }
                }

                // GetPendingPictureSerialNumbers asks for at most 10 serial numbers per pass.
                foreach (var item in GetPendingPictureSerialNumbers())
                {
                    if (!uploadingSerialNumbers.Contains(item))
                    {
                        UploadPictures(item);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception that escapes any record ends the whole pass, and the remaining
                // records wait for the next ReUpload.
                ErrorLog(ay.py(1558586360) + ex.Message);
            }
        }

        private void ResetErrorStates()
        {
            // lastResetTime starts at DateTime's default value, so the first call always resets;
            // after that a reset runs only when more than 300 seconds have passed, e.g. it is
            // skipped 240 s after the last reset and runs 301 s after it.
            if ((DateTime.Now - lastResetTime).TotalSeconds > 300)
            {
                var xr = weighBll.ResetErrorZcUploadState();
                var xr2 = weighBll.ResetErrorZcUploadState2();
                // The two reset counts are logged only when either reset touched a row.
                if (xr + xr2 > 0)
                {
                    TraceLog(string.Format(ay.py(1558586349), xr, xr2));
                }
                // The timestamp is taken after the resets, so the 300-second window counts from
                // when they finished.
                lastResetTime = DateTime.Now;
            }
        }

        /// <summary>
        /// 业务单界面右键菜单
        /// </summary>
        public override IEnumerable<ToolStripMenuItem> GridMenus
        {
            get
            {
                // A new pair of items is built on every read of this property, each with its own
                // click handler.
                ToolStripMenuItem item = new ToolStripMenuItem(ay.py(1558586286));
                // Both handlers read the grid from the clicked item's Tag and the serial number
                // from its current row, so the DataGridView must be placed in Tag before a click;
                // if it is not, the failure is caught and shown in a message box.
                item.Click += ReUpload;
                ToolStripMenuItem item2 = new ToolStripMenuItem(ay.py(1558585949));
                item2.Click += Item2_Click;
                return new List<ToolStripMenuItem>() { item, item2 };
            }
        }

        /// <summary>
        /// 上传称重图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Item2_Click(object sender, EventArgs e)
        {
            try
            {
                var dg = (sender as ToolStripMenuItem)?.Tag as DataGridView;
                // With no current row or an empty cell, sn ends up null and the else branch shows
                // a prompt instead of uploading.
                string sn = dg.CurrentRow?.Cells[ay.py(1558616213)]?.Value?.ToString();
                if (!string.IsNullOrWhiteSpace(sn))
                {
                    // UploadPictures runs on the UI thread and may sleep 5 seconds for a record
                    // weighed moments ago, so the window can stall while it works.
                    MessageBox.Show(UploadPictures(sn) ? ay.py(1558616767) + sn + ay.py(1558585963) : ay.py(1558616767) + sn + ay.py(1558585974));
                }
                else
                {
                    MessageBox.Show(ay.py(1558585884));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 重新上传单据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ReUpload(object sender, EventArgs e)
        {
            try
            {
                var dg = (sender as ToolStripMenuItem)?.Tag as DataGridView;
                string sn = dg.CurrentRow?.Cells[ay.py(1558616213)]?.Value?.ToString();
                if (!string.IsNullOrWhiteSpace(sn))
                {
                    // The message reflects UploadWeighInfo's result, which for an unmarked record
                    // with an update status is the outcome of the add.
                    MessageBox.Show(UploadWeighInfo(sn) ? ay.py(1558616767) + sn + ay.py(1558585898) : ay.py(1558616767) + sn + ay.py(1558585905));
                }
                else
                {
                    MessageBox.Show(ay.py(1558585884));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 上传称重信息到接口
        /// </summary>
        /// <param name="sn"></param>
        public bool UploadWeighInfo(string sn)
        {
            // Returns false when the record is not found or its status matches none of the four
            // values checked below; in the second case an add may still have been sent.
            bool result = false;
            var entity = weighBll.GetWeighInfoBySerial(sn);
            if (entity != null)
            {
                // A null data_status leaves dataStatus null, so no branch matches.
                var dataStatus = entity.data_status?.ToLower();
                var rs = ConvertWeighInfo(entity);
                // This flag is written by SetWasAdded after the platform answers an add, and it is
                // true only when the add succeeded, so a rejected add is later retried as an add.
                var was = entity.memo19.ToBoolean();
                var ws = false;
                // The add runs before the status is looked at, so a record not yet marked as added
                // is sent as an add even when it is about to be cancelled or deleted.
                if (!was)
                {
                    ws = AddWeighInfo(rs);
                }
                // For these two statuses, a record already marked as added gets an update, while
                // an unmarked one reports the add just sent, so a first send is one add and no
                // update.
                if (dataStatus == ay.py(1558613450) || dataStatus == ay.py(1558616271))
                {
                    if (was)
                    {
                        result = UpdateWeighInfo(rs);
                    }
                    else
                    {
                        result = ws;
                    }
                }
                else if (dataStatus == ay.py(1558613503))
                {
                    // Cancel and delete send only the serial number, operator and update time, not
                    // the converted record.
                    result = CancelWeighInfo(sn);
                }
                else if (dataStatus == ay.py(1558613486))
                {
                    result = DeleteWeighInfo(sn);
                }
            }
            return result;
        }

        #region 同步方法

        /// <summary>
        /// 请求Token
        /// </summary>
        /// <returns></returns>
        private string RequestToken()
        {
            // Returns null whenever no token is obtained: settings missing, a blank reply, a reply
            // without a token, or an exception.
            string token = null;
            try
            {
                if (!string.IsNullOrWhiteSpace(ApiDomain) && !string.IsNullOrWhiteSpace(AppKey) && !string.IsNullOrWhiteSpace(AppSecret))
                {
                    var url = ApiDomain.Trim('/') + ApiCreateToken;
                    var dt = new Dictionary<string, object>
                    {
                        { ay.py(1558586079), AppKey },
                        { ay.py(1558631389), AppSecret }
                    };
                    // The body is a JSON object holding the app key and secret under the
                    // platform's field names.
                    var str = dt.SerializeObject();
                    var body= HttpHelper.PostText(url, str, HttpContentType.app_json, null,null);
                    // The reply is written to the log only when it is blank; any other reply is
                    // replaced with asterisks, so the token it carries is masked here.
                    TraceLog(ay.py(1558586056) + (string.IsNullOrWhiteSpace(body) ? body : "******"));
                    if (!string.IsNullOrWhiteSpace(body))
                    {
                        // Only the token field is checked; the code inherited from RkResponse is
                        // ignored.
                        var tokenObj = body.DeserializeObject<TokenResponse>();
                        if (!string.IsNullOrWhiteSpace(tokenObj?.token))
                        {
                            token = tokenObj.token;
                        }
                    }
                    else
                    {
                        TraceLog(ay.py(1558586082));
                    }
                }
                else
                {
                    ErrorLog(ay.py(1558586007));
                }
            }
            catch (Exception ex)
            {
                ErrorLog(ay.py(1558586020) + ex.Message);
            }
            return token;
        }

        /// <summary>
        /// 新增称重信息
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        private bool AddWeighInfo(RkWeighInfo info)
        {
            bool result = false;
            string sn = null;
            try
            {
                // With a null info (ConvertWeighInfo failed) or no domain, nothing is sent, no
                // state is written and false is returned.
                if (info != null && !string.IsNullOrWhiteSpace(ApiDomain))
                {
                    var url = ApiDomain.Trim('/') + ApiAddWeighInfo;
                    if (info != null)
                    {
                        sn = info.serialNumber;
                        var postStr = info.SerializeObject();
                        // PostWithToken returns null when no valid token can be had, which leads
                        // to the NoAnswer branch below.
                        var resultStr = PostWithToken(url, postStr);
                        TraceLog(ay.py(1558588739) + postStr + ay.py(1558611425) + resultStr);

                        var resultObj = resultStr?.DeserializeObject<RkResponse>();
                        if (resultObj != null)
                        {
                            // On success both the upload state and the was-added flag are stored,
                            // so a later UploadWeighInfo with an update status sends an update
                            // instead of another add.
                            if (resultObj.code == 200)
                            {
                                result = true;
                                TraceLog(ay.py(1558588794) + sn + ay.py(1558588775));
                                SetUploadState(sn, ThirdUploadState.Success);
                                SetWasAdded(sn, true);
                            }
                            else
                            {
                                // A rejected add leaves the record unmarked, so the next
                                // attempt tries the add again. A missing or unreadable reply
                                // also leaves it unmarked.
                                SetUploadState(sn, ThirdUploadState.Fail);
                                SetWasAdded(sn, false);
                                TraceLog(ay.py(1558588794) + sn + ay.py(1558588700));
                            }
                        }
                        else
                        {
                            // The NoAnswer path writes only the state and leaves the was-added
                            // flag as it was.
                            SetUploadState(sn, ThirdUploadState.NoAnswer);
                            TraceLog(ay.py(1558588794) + sn + ay.py(1558588725));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog(ay.py(1558588880) + sn + ay.py(1558616905) + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// 修改称重信息
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        private bool UpdateWeighInfo(RkWeighInfo info)
        {
            bool result = false;
            // sn is read before the try so the catch can log it; a null info gives a null sn.
            var sn = info?.serialNumber;
            try
            {
                if (info != null && !string.IsNullOrWhiteSpace(ApiDomain))
                {
                    var url = ApiDomain.Trim('/') + ApiUpdateWeighInfo;
                    var postStr = info.SerializeObject();
                    var resultStr = PostWithToken(url, postStr);
                    TraceLog(ay.py(1558588873) + postStr + ay.py(1558611425) + resultStr);

                    // Unlike AddWeighInfo, neither branch touches the was-added flag, so the
                    // choice between add and update stays as it was.
                    var resultObj = resultStr?.DeserializeObject<RkResponse>();
                    if (resultObj != null)
                    {
                        if (resultObj.code == 200)
                        {
                            result = true;
                            SetUploadState(sn, ThirdUploadState.Success);
                            TraceLog(ay.py(1558588906) + sn + ay.py(1558588826));
                        }
                        else
                        {
                            SetUploadState(sn, ThirdUploadState.Fail);
                            TraceLog(ay.py(1558588906) + sn + ay.py(1558588851));
                        }
                    }
                    else
                    {
                        SetUploadState(sn, ThirdUploadState.NoAnswer);
                        TraceLog(ay.py(1558588794) + sn + ay.py(1558588840));
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog(ay.py(1558588487) + sn + ay.py(1558616905) + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// 作废称重信息
        /// </summary>
        /// <param name="sn"></param>
        /// <returns></returns>
        private bool CancelWeighInfo(string sn)
        {
            bool result = false;
            try
            {
                if (!string.IsNullOrWhiteSpace(ApiDomain) & !string.IsNullOrWhiteSpace(sn))
                {
                    var url = ApiDomain.Trim('/') + ApiCancelWeighInfo;
                    // The record is read again to send its current update time; if it is no longer
                    // found, that value is null.
                    var weighInfo = weighBll.GetWeighInfoBySerial(sn);
                    var postJsonObj = new Dictionary<string, object>
                    {
                        { ay.py(1558588540), sn },
                        { ay.py(1558588435), CurrentOperator },
                        { ay.py(1558588418), weighInfo?.update_time },
                    };
                    var postStr = postJsonObj.SerializeObject();
                    string resultstr = PostWithToken(url, postStr);
                    TraceLog(ay.py(1558588429) + postStr + ay.py(1558611425) + resultstr);

                    // A blank reply counts as NoAnswer, while a non-blank reply that does not
                    // parse to code 200 counts as Fail.
                    if (!string.IsNullOrWhiteSpace(resultstr))
                    {
                        var resultObj = resultstr.DeserializeObject<RkResponse>();
                        if (resultObj?.code == 200)
                        {
                            result = true;
                            SetUploadState(sn, ThirdUploadState.Success);
                            TraceLog(ay.py(1558588462) + sn + ay.py(1558588638));
                        }
                        else
                        {

                            SetUploadState(sn, ThirdUploadState.Fail);
                            TraceLog(ay.py(1558588462) + sn + ay.py(1558588663));
                        }
                    }
                    else
                    {
                        SetUploadState(sn, ThirdUploadState.NoAnswer);
                        TraceLog(ay.py(1558588794) + sn + ay.py(1558588652));
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog(ay.py(1558588555) + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// 删除称重信息
        /// </summary>
        /// <param name="sn"></param>
        /// <returns></returns>
        private bool DeleteWeighInfo(string sn)
        {
            bool result = false;
            try
            {
                // Same request shape and state handling as CancelWeighInfo, sent to the delete
                // path.
                if (!string.IsNullOrWhiteSpace(sn) && !string.IsNullOrWhiteSpace(ApiDomain))
                {
                    var url = ApiDomain.Trim('/') + ApiDeleteWeighInfo;
                    var weighInfo = weighBll.GetWeighInfoBySerial(sn);
                    var postJsonObj = new Dictionary<string, object>
                    {
                        { ay.py(1558588540), sn },
                        { ay.py(1558588435), CurrentOperator },
                        { ay.py(1558588418), weighInfo?.update_time }
                    };
                    var postStr = postJsonObj.SerializeObject();
                    var resultstr = PostWithToken(url, postStr);
                    TraceLog(ay.py(1558588576) + postStr + ay.py(1558611425) + resultstr);

                    if (!string.IsNullOrWhiteSpace(resultstr))
                    {
                        var resultObj = resultstr.DeserializeObject<RkResponse>();
                        if (resultObj?.code == 200)
                        {
                            result = true;
                            SetUploadState(sn, ThirdUploadState.Success);
                            TraceLog(ay.py(1558589277) + sn + ay.py(1558589261));
                        }
                        else
                        {
                            SetUploadState(sn, ThirdUploadState.Fail);
                            TraceLog(ay.py(1558589277) + sn + ay.py(1558589290));
                        }
                    }
                    else
                    {
                        SetUploadState(sn, ThirdUploadState.NoAnswer);
                        TraceLog(ay.py(1558588794) + sn + ay.py(1558589187));
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog(ay.py(1558589246) + sn + ay.py(1558616905) + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// 上传称重图片
        /// </summary>
        /// <param name="sn"></param>
        /// <returns></returns>
        private bool UploadPictures(string sn)
        {
            bool result = false;
            try
            {
                if (!string.IsNullOrWhiteSpace(ApiDomain) && !string.IsNullOrWhiteSpace(sn))
                {
                    var url = ApiDomain.Trim('/') + ApiUploadWeighPic;

                    // The paths are used in the order PictureManager returns them, since the skip
                    // below treats the first uploadedCount entries as the ones already sent.
                    var pics = PictureManager.GetPicturesBySerialNumber(sn);
                    var entity = weighBll.GetModelByNo(sn);
                    var wtime = entity.weighing_time.ToDateTime();

                    // A record weighed less than 5 seconds ago is read again after a 5-second
                    // wait, so the count below comes from a fresh read; e.g. one weighed 2 s ago
                    // sleeps the thread, then reloads.
                    if ((DateTime.Now - wtime).TotalSeconds < 5)
                    {
                        Thread.Sleep(5000);
                        entity = weighBll.GetModelByNo(sn);
                    }
                    // memo20 is read as the number of pictures the platform has already accepted
                    // for this record.
                    var uploadedCount = entity.memo20.ToInt32();
                    // E.g. 3 sent and 3 found marks Success and returns true without a request; 0
                    // sent and 0 found takes the same path.
                    if (uploadedCount >= pics.Count())
                    {
                        SetPictureUploadState(sn, ThirdUploadState.Success);
                        result = true;
                    }
                    else
                    {
                        // After an earlier partial upload, the pictures already sent are skipped
                        // and only paths that still exist are kept. For example, with 2 uploaded
                        // and 3 found, only the third is posted and the count becomes 2 + 1 = 3.
                        if (uploadedCount > 0)
                        {
                            pics = pics.Skip(uploadedCount).Where(x => File.Exists(x));
                            TraceLog(string.Format(ay.py(1558589399), pics?.Count(), pics?.Count()));
                        }

                        // With none sent yet, every path found is posted without the File.Exists
                        // filter; e.g. 0 sent and 3 found posts all 3 and stores a count of 3.
                        var piccount = pics.Count();
                        if (piccount > 0)
                        {
                            // Each picture becomes a fixed prefix followed by the URL-encoded
                            // Base64 of the file bytes; the files are read when the sequence is
                            // enumerated, not on this line.
                            var picstrs = pics.Select(x => ay.py(837158355) + HttpUtility.UrlEncode(Convert.ToBase64String(File.ReadAllBytes(x))));
                            var data = new Dictionary<string, object>
                            {
                                {ay.py(1558588540), sn },
                                {ay.py(1558617746), picstrs },
                            };
                            var postjson = data.SerializeObject();

                            // For the log, the picture list is swapped for a count so the trace
                            // does not hold image data; postjson was serialized before the swap
                            // and keeps the real pictures.
                            data[ay.py(1558617746)] = string.Format(ay.py(1558589418), picstrs?.Count());
                            var postjson2 = data.SerializeObject();

                            var rsstr = PostWithToken(url, postjson);

                            TraceLog(ay.py(1558589337) + postjson2 + ay.py(1558611425) + rsstr);

                            var rsObj = rsstr.DeserializeObject<RkResponse>();
                            if (rsObj != null)
                            {
                                if (rsObj?.code == 200)
                                {
                                    result = true;
                                    // The count is raised only on code 200, so after Fail or
                                    // NoAnswer the same pictures are sent again on the next try.
                                    SetUploadedPictureCount(sn, uploadedCount + piccount);
                                    SetPictureUploadState(sn, ThirdUploadState.Success);
                                    TraceLog(sn + ay.py(1558589360));
                                }
                                else
                                {
                                    SetPictureUploadState(sn, ThirdUploadState.Fail);
                                    TraceLog(sn + ay.py(1558589355));
                                }
                            }
                            else
                            {
                                SetPictureUploadState(sn, ThirdUploadState.NoAnswer);
                                TraceLog(sn + ay.py(1558589355));
                            }
                        }
                        else
                        {
                            // When every remaining path was filtered out, the pictures are marked
                            // Success but the method still returns false.
                            SetPictureUploadState(sn, ThirdUploadState.Success);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog(ay.py(1558588994) + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// 带授权的请求
        /// </summary>
        /// <param name="url"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        private string PostWithToken(string url, string data)
        {
            // Returns null for a blank URL or body, or when no valid token is available.
            string result = null;
            if (!string.IsNullOrWhiteSpace(url) && !string.IsNullOrWhiteSpace(data))
            {
                if (EnsureToken())
                {
                    // The cached token code is sent in a header whose name comes from the
                    // constant.
                    var header = new Dictionary<string, string>
                    {
                        { ay.py(1558642048), platformToken.Code }
                    };
                    result = HttpHelper.PostText(url, data, HttpContentType.app_json, header, null);
                    // Only the reply's code is read here; the full reply text is returned for the
                    // caller to parse again.
                    var code = result.DeserializeObject<RkResponse>()?.code;
                    CheckTokenExpired(code);
                }
                else
                {
                    TraceLog(ay.py(1558589051) + platformToken?.Code);
                }
            }
            return result;
        }

        private bool EnsureToken()
        {
            // A new token is requested only when the cached one is blank or expired; if the
            // request fails, the old code is kept and IsValid decides the result.
            if (!platformToken.IsValid)
            {
                var token = RequestToken();
                if (!string.IsNullOrWhiteSpace(token))
                {
                    platformToken.Code = token;
                }
            }
            return platformToken.IsValid;
        }

        /// <summary>
        /// 验证授权过期，重新请求Token
        /// </summary>
        /// <param name="code"></param>
        private void CheckTokenExpired(int? code)
        {
            // On a 401, EnsureToken is called, which requests a new token only when the cached one
            // is blank or past its own expiry; the current request is not repeated.
            if (code == 401)
            {
                EnsureToken();
            }
        }

        /// <summary>
        /// Numeric weights are turned into strings with ToString and the other fields are copied as
        /// stored; any exception is logged together with the whole record, and null is returned.
        /// </summary>
        private RkWeighInfo ConvertWeighInfo(weight_informationEntity rawInfo)
        {
            RkWeighInfo result = null;
            if (rawInfo != null)
            {
                try
                {
                    result = new RkWeighInfo
                    {
                        id = rawInfo.id,
                        serialNumber = rawInfo.serial_number,
                        stationid = rawInfo.stationid,
                        stationname = rawInfo.stationname,
                        carNumber = rawInfo.car_number,
                        variety = rawInfo.variety,
                        specification = rawInfo.specification,
                        poundType = rawInfo.pound_type,
                        weighingType = rawInfo.weighing_type,
                        grossWeighman = rawInfo.gross_weighman,
                        grossWeightTime = rawInfo.gross_weight_time,
                        grossWeight = rawInfo.gross_weight.ToString(),
                        tareWeighman = rawInfo.tare_weighman,
                        tareWeightTime = rawInfo.tare_weight_time,
                        tareWeight = rawInfo.tare_weight.ToString(),
                        netWeight = rawInfo.net_weight.ToString(),
                        deductionWeight = rawInfo.deduction_weight.ToString(),
                        actualWeight = rawInfo.actual_weight.ToString(),
                        unit1 = rawInfo.unit1,
                        consigner = rawInfo.consigner,
                        consignee = rawInfo.consignee,
                        remarks = rawInfo.remarks,
                        weighingTime = rawInfo.weighing_time,
                        updateTime = rawInfo.update_time,
                        dataStatus = rawInfo.data_status,
                    };
                }
                catch (Exception ex)
                {
                    ErrorLog(ay.py(1558588956) + rawInfo?.SerializeObject() + ay.py(1558616905) + ex.Message);
                }
            }
            return result;
        }
        private int SetUploadState(string sn, ThirdUploadState uploadState)
        {
            // Writes the enum's integer value through the same store method that ResetAndUpload
            // calls with 0.
            return weighBll.SetZcUploadState(sn, (int)uploadState);
        }
        private int SetWasAdded(string sn, bool wasPartial)
        {
            // The flag is stored as the text of bool.ToString, True or False, in the field named
            // by the constant.
            return weighBll.UpdateField(sn, ay.py(1558629397), wasPartial.ToString());
        }
        private int SetPictureUploadState(string sn, ThirdUploadState uploadState)
        {
            // The picture state is written as the enum's integer, while the picture count below is
            // written as text.
            return weighBll.UpdateField(sn, ay.py(1558625958), (int)uploadState);
        }
        private int SetUploadedPictureCount(string sn, int uploadedCount)
        {
            return weighBll.UpdateField(sn, ay.py(1558633127), uploadedCount.ToString());
        }

        private IEnumerable<string> GetPendingPictureSerialNumbers()
        {
            // Builds a query from the store's table name and query fragments, passes the cap of 10
            // to both TOP and LIMIT, and returns the results as strings through Dapper.
            var top = 10;
            var str = ay.py(1558631488) + weighBll.TOP(top) + ay.py(1558628109) + weighBll.TableName + ay.py(1558628295) + weighBll.IsNull + ay.py(1558588991) + weighBll.IsNull + ay.py(1558589181) + weighBll.LIMIT(top);
            return weighBll.Dapper.Query<string>(str);
        }

        #endregion

        #region 内部类

        /// <summary>
        /// 推送给平台的称重信息
        /// </summary>
        public class RkWeighInfo
        {
            /// <summary>
            /// 地磅保存称重信息时的单据ID
            /// </summary>
            public string id
            {
                // Every property of this type is a string, so weights and times reach the platform
                // as text in whatever form the record held.
                get;
                set;
            }
            /// <summary>
            /// 称重单据号
            /// </summary>
            public string serialNumber
            {
                get;
                set;
            }
            /// <summary>
            /// 地磅站口ID
            /// </summary>
            public string stationid
            {
                get;
                set;
            }
            /// <summary>
            /// 地磅站口名称
            /// </summary>
            public string stationname
            {
                get;
                set;
            }
            /// <summary>
            /// 车号
            /// </summary>
            public string carNumber
            {
                get;set;
            }
            /// <summary>
            /// 品种
            /// </summary>
            public string variety
            {
                get;
                set;
            }
            /// <summary>
            /// 规格
            /// </summary>
            public string specification
            {
                get;
                set;
            }
            /// <summary>
            /// 磅单类别
            /// </summary>
            public string poundType
            {
                get;
                set;
            }
            /// <summary>
            /// 称重类型
            /// </summary>
            public string weighingType
            {
                get;
                set;
            }
            /// <summary>
            /// 毛重操作员
            /// </summary>
            public string grossWeighman
            {
                get;
                set;
            }
            /// <summary>
            /// 毛重时间
            /// </summary>
            public string grossWeightTime
            {
                get;
                set;
            }
            /// <summary>
            /// 毛重重量
            /// </summary>
            public string grossWeight
            {
                get;
                set;
            }
            /// <summary>
            /// 皮重操作员
            /// </summary>
            public string tareWeighman
            {
                get;
                set;
            }
            /// <summary>
            /// 皮重时间
            /// </summary>
            public string tareWeightTime
            {
                get;
                set;
            }
            /// <summary>
            /// 皮重重量
            /// </summary>
            public string tareWeight
            {
                get;
                set;
            }
            /// <summary>
            /// 净重
            /// </summary>
            public string netWeight
            {
                get;
                set;
            }
            /// <summary>
            /// 扣重
            /// </summary>
            public string deductionWeight
            {
                get;
                set;
            }
            /// <summary>
            /// 实称重量
            /// </summary>
            public string actualWeight
            {
                get;
                set;
            }
            /// <summary>
            /// 重量单位
            /// </summary>
            public string unit1
            {
                get;
                set;
            }
            /// <summary>
            /// 发货人
            /// </summary>
            public string consigner
            {
                get;
                set;
            }
            /// <summary>
            /// 收货人
            /// </summary>
            public string consignee
            {
                get;
                set;
            }
            /// <summary>
            /// 备注
            /// </summary>
            public string remarks
            {
                get;
                set;
            }
            /// <summary>
            /// 称重时间
            /// </summary>
            public string weighingTime
            {
                get;
                set;
            }
            /// <summary>
            /// 更新时间
            /// </summary>
            public string updateTime
            {
                get;
                set;
            }
            /// <summary>
            /// 称重状态
            /// </summary>
            public string dataStatus
            {
                get;
                // Carries the raw status text, not the lower-cased value that UploadWeighInfo
                // compares.
                set;
            }
        }

        /// <summary>
        /// 平台Token
        /// </summary>
        public class RKToken
        {
            private string code;
            public string Code
            {
                get => code; set
                {
                    // A blank code sets the expiry one second in the past, which makes IsValid
                    // false at once.
                    if (string.IsNullOrWhiteSpace(value))
                    {
                        ExpireTime = DateTime.Now.AddSeconds(-1.0);
                    }
                    else if (value != code)
                    {
                        // A new non-blank code is treated as valid for 1700 seconds (28 min 20 s);
                        // assigning the same code again keeps the earlier expiry.
                        ExpireTime = DateTime.Now.AddSeconds(1700.0);
                    }
                    code = value;
                }
            }

            private DateTime expireTime;

            /// <summary>
            /// Can also be set directly, which bypasses the rules in Code's setter.
            /// </summary>
            public DateTime ExpireTime
            {
                get
                {
                    return expireTime;
                }
                set
                {
                    expireTime = value;
                }
            }

            /// <summary>
            /// Needs both a non-blank code and an unexpired time; a token whose Code was never set
            /// has a default ExpireTime and is invalid.
            /// </summary>
            public bool IsValid => !string.IsNullOrWhiteSpace(Code) && DateTime.Now < ExpireTime;
        }

        /// <summary>
        /// 平台接口返回值
        /// </summary>
        public class RkResponse
        {
            /// <summary>
            /// Defaults to -1, so a reply without a code field is never taken as 200.
            /// </summary>
            public int code { get; set; } = -1;

            public string message { get; set; }
        }

        /// <summary>
        /// 平台TOKEN返回值
        /// </summary>
        public class TokenResponse : RkResponse
        {
            /// <summary>
            /// The only field of the token reply that RequestToken reads.
            /// </summary>
            public string token
            {
                get;
                set;
            }
        }

        #endregion
    }
}
