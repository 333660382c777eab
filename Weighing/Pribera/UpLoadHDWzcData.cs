/*
 * Sends one weighbridge record per call to an HTTP platform as JSON and tracks its upload status
 * in the weight_information table. UpLoadData reads the row's plate, colour, axle count, weight,
 * limit and size, and converts tonnes to kilograms. It gathers images and videos through
 * GetImageVideo and uploads only when at least one of each is found. It then builds an
 * HDWDataModel, posts it with PostJson and sets uploadstatus to 1 on a positive reply; a failed
 * post or an exception sets uploadstatus to 2. A static counter shared by all instances and
 * guarded by lock_record counts consecutive records with missing media, and SendHeartbeat posts an
 * empty body to the alive address and only logs the reply.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

using NLog;
using ArxOne.MrAdvice.Advice;

using Weighing.Comm;
using Weighing.Pribera;
using Weighing.BLL;

namespace Weighing.Pribera
{
    /// <summary>
    /// 上传地磅数据到微服务平台.
    /// </summary>
    [AopAttribute]
    public class UpLoadHDWzcData : UpLoadRalvolinData
    {
        /// <summary>
        /// Guards nRecordRecord; being static, one lock is shared by every instance and thread that
        /// uses this class.
        /// </summary>
        private static object lock_record = new object();
        /// <summary>
        /// Counts consecutive calls that found no usable images or video. It is reset to 0 only
        /// when a record's media is found, so once it passes 3, every further media-less record is
        /// marked with uploadstatus 2 until some record has media again.
        /// </summary>
        private static int nRecordRecord = 0;

        public UpLoadHDWzcData()
        {
        }

        /// <summary>
        /// 上传地磅称重数据，上传入口.
        /// </summary>
        /// <param name="dr">记录集.</param>
        /// <returns></returns>
        protected override Boolean UpLoadData(DataRow dr)
        {
            // wNumber keys every SQL update below, and its last four characters end sDetectCode.
            string wNumber = ConvertHelper.GetString(dr["wNumber"]);

            string strDateTime = ConvertHelper.GetString(dr["sMeaDate"]);

            string strPlate = ConvertHelper.GetString(dr["LicenseNo"]);
            // An empty plate is replaced by a fixed placeholder text so sPlateName is never empty.
            strPlate = String.IsNullOrEmpty(strPlate) ? "无牌" : strPlate;

            string strColor = ConvertHelper.GetString(dr["PlateTypeText"]);
            // An empty colour falls back to a fixed colour name, which is later mapped through
            // EnumHelper.GetEnumModelValue<HDWPlateColor>.
            strColor = (!String.IsNullOrEmpty(strColor)) ? strColor : "黄色";

            // Axis holds a count with a unit suffix that is stripped before conversion, e.g. "6轴"
            // becomes 6.
            int nAxle = ConvertHelper.GetInt(ConvertHelper.GetString(dr["Axis"]).Replace("轴",String.Empty));
            double fWeight = ConvertHelper.GetDouble(dr["Weight"]);

            double fLimit = ConvertHelper.GetDouble(dr["maxWeight"]);
            // The metre suffix is removed from width, height and length; the metre values are
            // later multiplied by 1000, e.g. "2.55米" gives 2.55 and then nTotalWidth 2550.
            double fWidth = ConvertHelper.GetDouble(ConvertHelper.GetString(dr["Width"]).Replace("米", String.Empty));
            double fHeigth = ConvertHelper.GetDouble(ConvertHelper.GetString(dr["Heigth"]).Replace("米", String.Empty));
            double fLength = ConvertHelper.GetDouble(ConvertHelper.GetString(dr["Length"]).Replace("米", String.Empty));

            // 单位转换---kg
            if (ConvertHelper.GetString(dr["UnitFlag"]).Trim().ToLower() == "t")
            {
                // When UnitFlag is "t" (any case, spaces trimmed), weight and limit are in tonnes
                // and become kilograms, e.g. 49.2 gives 49200. Any other flag leaves the values as
                // read.
                fWeight *= 1000;
                fLimit *= 1000;
            }
            try
            {
                List<UpLoadRalvolinDataModel.ImageArray> list = new List<UpLoadRalvolinDataModel.ImageArray>();
                List<UpLoadRalvolinDataModel.VideoArray> sprList = new List<UpLoadRalvolinDataModel.VideoArray>();

                // Fills list with images and sprList with videos for this record from the
                // configured picture and video folders; bRet reports whether the lookup succeeded.
                bool bRet = GetImageVideo(wNumber, _picturePath, _videoPath, UpLoadRalvolinData._hspicNameTest, ref list, ref sprList, null);
                if (_isWritePriberaLog)
                {
                    if ((list != null) && (sprList != null))
                    {
                        _uploadLoger.Trace(string.Format("ID号：{0} 查找出照片数据：{1} 张，视频数据：{2} 张", wNumber, list.Count, sprList.Count));
                    }
                    else
                    {
                        _uploadLoger.Trace("*******从路径目录找不到" + wNumber + "的照片数据*******");
                    }
                }

                // Upload goes ahead only when the lookup succeeded and found at least one image
                // and at least one video; sprList[0] below relies on this.
                if (!(bRet && (list != null) && (list.Count >= 1) && (sprList != null) && (sprList.Count >= 1)))
                {
                    lock (lock_record)
                    {
                        nRecordRecord++;
                        // The fourth consecutive miss, and every miss after it, marks the row with
                        // uploadstatus 2. Earlier misses return false and leave the row untouched,
                        // so it can be tried again.
                        if (nRecordRecord > 3)
                        {
                            string strSql = "update weight_information set uploadstatus=2,uploadtime='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where wNumber ='" + wNumber + "'";
                            weight_informationBLL.Instance.Execute(strSql);
                        }
                    }
                    return false;
                }
                else
                {
                    lock (lock_record)
                    {
                        nRecordRecord = 0;
                    }
                    // The row is set to uploadstatus 2 before posting. Only a positive reply below
                    // changes it to 1, so any failure after this point leaves it at 2.
                    string strSql = "update weight_information set uploadstatus=2,uploadtime='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where wNumber ='" + wNumber + "'";
                    weight_informationBLL.Instance.Execute(strSql);
                }

                string strHeadPath = String.Empty;
                string strTailPath = String.Empty;
                string strBodyPath = String.Empty;
                string strSidePath = String.Empty;
                string strTailBodyPath = String.Empty;
                string strPlatePath = String.Empty;

                string strHeadPathData = String.Empty;
                string strTailPathData = String.Empty;
                string strBodyPathData = String.Empty;
                string strSidePathData = String.Empty;
                string strTailBodyPathData = String.Empty;
                string strPlatePathData = String.Empty;

                string strVidPath = String.Empty;
                string strVidPathData = String.Empty;

                // Each call takes the first non-null entry of list through GetImagePath; if there
                // is none, both strings stay empty.
                GetImagePath(list, "头部", ref strHeadPath, ref strHeadPathData);  // 车头
                GetImagePath(list, "尾部", ref strTailPath, ref strTailPathData);  // 车尾
                GetImagePath(list, "全车", ref strBodyPath, ref strBodyPathData);  // 整车
                GetImagePath(list, "侧面", ref strSidePath, ref strSidePathData);  // 侧面
                GetImagePath(list, "车尾板", ref strTailBodyPath, ref strTailBodyPathData);  //车尾板
                GetImagePath(list, "车牌", ref strPlatePath, ref strPlatePathData);  // 车牌

                // Only the first video is sent; the check above guarantees that it exists.
                strVidPath = sprList[0].videoName;
                strVidPathData = sprList[0].videoBase64;

                // 设置签名时间戳
                string strsTimeStamp = GetTimestamp();
                // A 14-digit local time to the second, used inside sDetectCode.
                string strsDetectCode = DateTime.Now.ToString("yyyyMMddHHmmss");

                // sDetectCode joins _checkId, the 14-digit time and the last four characters of
                // wNumber; a wNumber ending in "1234" contributes "1234". A wNumber shorter than
                // four characters, or a non-numeric _laneNum or _indexCode, throws here and ends
                // in the catch with status 2. The int casts truncate, e.g. 49200.7 kg becomes
                // 49200.
                HDWDataModel post = new HDWDataModel
                {
                    sDetectCode = UpLoadRalvolinData._checkId + strsDetectCode + wNumber.Substring(wNumber.Length - 4),
                    sDateTime = strDateTime,
                    sSiteCode = UpLoadRalvolinData._checkId,
                    sPlateName = strPlate,
                    nPlateColor = EnumHelper.GetEnumModelValue<HDWPlateColor>(strColor),

                    sHeadImage = strHeadPath,
                    sTailImage = strTailPath,
                    sBodyImage = strBodyPath,
                    sSideImage = strSidePath,
                    sTBodyImage = strTailBodyPath,
                    sPlateImage = strPlatePath,
                    sVideoFile = strVidPath,

                    nTotalAxle = nAxle,
                    nLimitWeight = (int)fLimit,
                    nTotalWeight = (int)fWeight,
                    nTotalWidth = (int)(fWidth * 1000),
                    nTotalHeight = (int)(fHeigth * 1000),
                    nTotalLength = (int)(fLength * 1000),
                    nDetectLane = Int32.Parse(_laneNum),
                    nActualLane = Int32.Parse(_laneNum),
                    sLaneName = String.Empty,

                    nEnterChannel = 1,
                    nCrossLane = 1,
                    nDirection = 1,
                    nTotalSpeed = 0,
                    nEnterAspect = 255,
                    sExitTime = strDateTime,
                    nActualWeight = (int)fWeight,
                    sHighCode = string.Empty,
                    sExactCode = String.Empty,
                    nSiteType = Int32.Parse(UpLoadRalvolinData._indexCode),
                    sUploadCode = UpLoadRalvolinData._checkId,

                    sBase64HeadData = strHeadPathData,
                    sBase64TailData = strTailPathData,
                    sBase64BodyData = strBodyPathData,
                    sBase64SideData = strSidePathData,
                    sBase64TBodyData = strTailBodyPathData,
                    sBase64PlateData = strPlatePathData,
                    sBase64VideoData = strVidPathData
                };
                // Applies only to DateTime properties of the model; string fields such as
                // sDateTime are written as they are.
                IsoDateTimeConverter timeConverter = new IsoDateTimeConverter { DateTimeFormat = "yyyyMMddHHmmss" };

                string strJosn = String.Empty;
                string strJosnSub = String.Empty;
                // The full payload, including the Base64 image and video data, is serialised
                // first, and this is what gets posted.
                strJosn = JsonConvert.SerializeObject(post, timeConverter);
                // Nulling the Base64 fields afterwards produces strJosnSub, a smaller copy used
                // only for logging.
                post.sBase64HeadData = null;
                post.sBase64TailData = null;
                post.sBase64BodyData = null;
                post.sBase64SideData = null;
                post.sBase64TBodyData = null;
                post.sBase64PlateData = null;
                post.sBase64VideoData = null;

                strJosnSub = JsonConvert.SerializeObject(post, timeConverter);
                if (_isWritePriberaLog)
                {
                    _uploadLoger.Trace("ID号：" + wNumber + " 准备Post字符串json中Base64数据：" + _complaintsUrl + "  uuid:" + _authorizeId + "\r\n" + strJosnSub + "\r\n======================================");
                }
                string strResJosn = PostJson(_complaintsUrl, strJosn, true, true, _zcReqTimeout);
                if (_isWritePriberaLog)
                {
                    _uploadLoger.Trace("ID号：" + wNumber + " 准备Post字符串json中Base64数据：" + _complaintsUrl + " Post恒大微服务平台Base64数据后返回数据为：" + strResJosn);
                }
                if ((!String.IsNullOrEmpty(strResJosn)))
                {
                    // The reply must be a bare integer. Any other text makes Int32.Parse throw,
                    // and the catch path then sets status 2.
                    int nRet = Int32.Parse(strResJosn);
                    if (nRet > 0)
                    {
                        // uploadcode stores strsTimeStamp from GetTimestamp, and true is returned
                        // only if this update changes a row.
                        String strSql = "update weight_information set uploadstatus=1,uploadcode='" + strsTimeStamp + "',uploadtime='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where wNumber ='" + wNumber + "'";
                        if (weight_informationBLL.Instance.Execute(strSql) > 0)
                        {
                            _uploadLoger.Trace(string.Format("ID号：{0}，上传数据完成！返回数据={1}", wNumber, nRet));
                            return true;
                        }
                        else
                        {
                            _uploadLoger.Trace("ID号：" + wNumber + "，数据完成上传，但更新数据库状态失败！");
                        }
                    }
                    else
                    {
                        _uploadLoger.Trace(string.Format("上传数据返回失败，失败号：nRet={0}", nRet));
                    }
                }
            }
            catch (Exception ex)
            {
                _uploadLoger.Trace("ID号：" + wNumber + "，上传数据失败！" + ex.Message);
            }
            // Reached after an empty reply, a non-positive code, a failed status update or any
            // exception, so the row ends with uploadstatus 2 and the method reports false.
            try
            {
                // 如果执行上面错误的话，我们也要更改称重数据库状态码
                String strSql = "update weight_information set uploadstatus=2,uploadtime='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where wNumber ='" + wNumber + "'";

                weight_informationBLL.Instance.Execute(strSql);
            }
            catch (Exception ex)
            {
                _uploadLoger.Trace("连接数据库异常！" + ex.Message);
            }
            return false;
        }

        /// <summary>
        /// 获取照片名称和Base64数据.
        /// </summary>
        /// <param name="list">照片集合.</param>
        /// <param name="strType">照片类型.</param>
        /// <param name="strPath">照片名称.</param>
        /// <param name="strPathData">照片Base64数据.</param>
        private void GetImagePath(List<UpLoadRalvolinDataModel.ImageArray> list, string strType, ref string strPath, ref string strPathData)
        {
            // Both outputs are cleared first, so a list with no non-null entry yields two empty
            // strings rather than values left from the caller.
            strPath = String.Empty;
            strPathData = String.Empty;
            // Picks the first non-null element of list and copies its imageName and imageBase64.
            List<UpLoadRalvolinDataModel.ImageArray> imageList = list.Where(item => item != null).ToList();
            if (imageList.Count > 0)
            {
                UpLoadRalvolinDataModel.ImageArray image = imageList[0];
                strPath = image.imageName;
                strPathData = image.imageBase64;
            }
        }

        /// <summary>
        /// 获取车辆进出场数据.
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        protected override Boolean UpLoadOutVehicleData(DataRow dr)
        {
            // Vehicle entry and exit data are not sent by this uploader; the method always reports
            // false.
            return false;
        }

        /// <summary>
        /// 通道上线口令.
        /// </summary>
        /// <returns></returns>
        protected override void SendHeartbeat()
        {
            try
            {
                // 数据执行中
                String strRetData = PostJson(_aliveUrl, String.Empty, false, true, _zcReqTimeout);
                if (_isWritePriberaLog)
                {
                    _uploadLoger.Trace("上传心跳post接口，响应数据：" + strRetData + "，访问URL：" + _aliveUrl);
                }
                if (String.IsNullOrEmpty(strRetData))
                {
                    _weighLoger.Trace("恒大微服地磅通道心跳返回为空值！");
                    return;
                }

                int nRet = Int32.Parse(strRetData);
                if (nRet < 1)
                {
                    _weighLoger.Trace((string.Format("恒大微服地磅通道心跳失败：code={0}", nRet)));
                }
            }
            catch (Exception ex)
            {
                _weighLoger.Trace("恒大微服地磅通道心跳失败：" + ex.Message);
            }
        }
    }
}
