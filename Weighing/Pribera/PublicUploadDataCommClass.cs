/*
 * Holds process-wide upload settings in public static fields and fills them from the SysOptions
 * singleton when GetPublicUploadDataCommSysSetting runs. Until that call, the fields keep their
 * declared defaults and logTrace is null, so settings need to be loaded before the fields are
 * used. The class also offers a lookup that returns the first weight_information row for a serial
 * number.
 */
using System;
using System.Data;
using Weighing.BLL;
using Weighing.Comm;
using NLog;

namespace Weighing.Pribera
{
    /// <summary>
    /// 上传数据的公用类
    /// </summary>
    public class PublicUploadDataCommClass
    {

        public static int count = 1;
        /// <summary>
        /// 地磅服务地址
        /// </summary>
        public static string dataServerUrl = string.Empty;

        /// <summary>
        /// This receives the same value as dataServerUrl on each settings load; the two stay equal
        /// unless one of them is assigned directly.
        /// </summary>
        public static string DataUrl = string.Empty;
        /// <summary>
        /// 图片的Url地址
        /// </summary>
        public static string pictureUrl = string.Empty;

        /// <summary>
        /// web服务的uri地址
        /// </summary>
        public static string UploadUrlFile = string.Empty;

        /// <summary>
        /// 图片路径
        /// </summary>
        public static string PicturePath = @"D:\Capture\Picture\";

        /// <summary>
        /// 视频路径
        /// </summary>
        public static string videoPath = @"D:\Capture\Video\";

        /// <summary>
        /// 日志记录
        /// </summary>
        public static NLog.Logger logTrace = null;

        /// <summary>
        /// 地磅ID
        /// </summary>
        public static string stationId = string.Empty;

        /// <summary>
        /// 地磅名称
        /// </summary>
        public static string stationName = string.Empty;


        /// <summary>
        /// 站点编号
        /// </summary>
        public static string siteId = string.Empty;

        /// <summary>
        /// 编码地磅名称
        /// </summary>
        public static string siteName = "龙陔";

        /// <summary>
        /// The flag stays false until settings are loaded, so uploads appear disabled if the loader
        /// has not run.
        /// </summary>
        public static Boolean IsUpLoadData = false;

        /// <summary>
        /// 车道编码
        /// </summary>
        public static string laneNum = "05";

        /// <summary>
        /// 是否正在上传数据
        /// </summary>
        public static Boolean isDataLoading = false;

        /// <summary>
        /// 上传数据超时次数
        /// </summary>
        public static int dataTimeOutCount = 0;

        /// <summary>
        /// 站点Sid
        /// </summary>
        public static string sid = string.Empty;
        /// <summary>
        /// SysOptions.Instance is read once at type initialization; the loader below reads the
        /// current property values of that object on each call.
        /// </summary>
        private static SysOptions Options = SysOptions.Instance;

        /// <summary>
        /// 得到本地系统的基本参数信息
        /// </summary>
        public static void GetPublicUploadDataCommSysSetting()
        {
            // In this chained assignment, CzUploadUrl is written to dataServerUrl, and then that
            // value is written to DataUrl.
            DataUrl = dataServerUrl = Options.CzUploadUrl;
            stationId = Options.stationid;
            stationName = Options.StationName;
            siteId = Options.StationSite;
            laneNum = Options.LaneNum;
            IsUpLoadData = Options.IsUpLoadData;
            PicturePath = Options.PicturePath;
            videoPath = Options.VideoPath;
            // sid and siteId both come from StationSite, so they hold the same text after loading.
            sid = Options.StationSite;
            // The picture address and the file upload address both take CzUploadUrlFile.
            pictureUrl = UploadUrlFile = Options.CzUploadUrlFile;
            // The logger is named FileLog; the NLog configuration decides where it writes.
            logTrace = LogManager.GetLogger("FileLog");
        }

        /// <summary>
        /// 验证web服务的连通性ws
        /// </summary>
        /// <returns></returns>
        public static Boolean GetPublicCheckLink()
        {
            Boolean isLink = true;
            return isLink;
        }

        public static Boolean GetPublicLoginRegisterEx()
        {
            GetPublicCheckLink();
            return false;
        }

        /// <summary>
        /// 获取数据表
        /// </summary>
        /// <param name="SN"></param>
        /// <returns></returns>
        public static DataRow PublicUploadGetDataRow(string SN)
        {
            // When several rows match, only the first is returned; an empty result gives null,
            // which callers must check before reading columns.
            DataTable dt = BLL.weight_informationBLL.Instance.GetWeightInfo(SN);
            if (dt.Rows.Count > 0)
            {
                return dt.Rows[0];
            }
            else
            {
                return null;
            }
        }

    }
}
