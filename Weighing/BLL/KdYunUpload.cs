/*
 * Sends weighing tickets, their pictures and their videos from the local database to a remote
 * platform, and runs queue, daily balance and reconciliation requests against the same service.
 * UploadWeight and UploadWeightByZcState select today's tickets whose flag is 1, 10 or 99 and pass
 * each serial number to DordadorUploadData, DordadorUploadImage and DordadorUpLoadVideo; the last
 * two choose a V3, V2 or V1 variant from Options flags. Progress is kept in upload_flag, or in
 * in_upload_flag when useZcState is true: the variants write 0 on success and 99 on failure, and
 * these are the values the batch queries read again. Authentication uses TokenV1 and TokenV2, and
 * OSS credentials are cached in Token by GetOssToken.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Weighing.Entity;
using Weighing.BLL;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using Weighing.Comm;

namespace Weighing.BLL
{
    /// <summary>
    /// Derives from SyraLixBase, which supplies the CheckTokenV1, CheckTokenV2, TokenV1 and TokenV2
    /// members used here for token checks and request headers. Every method reads its settings from
    /// Options at call time, so a changed option takes effect on the next call.
    /// </summary>
    public class KdYunUpload : SyraLixBase
    {
        /// <summary>
        /// Cached OSS credentials handed out by GetOssToken; null until the first successful fetch,
        /// and replaced once its expiration lies in the past.
        /// </summary>
        private OssTokenModel Token;

        /// <summary>
        /// Default view that the data upload paths query for ticket rows. The picture and video
        /// batches in UploadWeight and UploadWeightByZcState name view_weight_information_platform
        /// literally and do not follow this setting.
        /// </summary>
        private string weightInfoViewName = "view_weight_information_platform";

        /// <summary>
        /// Row cap for the data upload batch, written as TOP n on SQL Server and LIMIT n on MySQL
        /// and SQLite; with 20, one call sends at most 20 tickets.
        /// </summary>
        private int maxUploadCnt = 20;

        /// <summary>
        /// Relative endpoint path; each of these paths is appended to Options.DordadorURL after its
        /// trailing slashes are trimmed, so a base address with or without a final '/' gives the
        /// same joined path.
        /// </summary>
        private string bizBalanceUrl = "/station_balance/settle";

        /// <summary>
        /// FindWeighing appends "/list" to this path to fetch the platform's ticket list.
        /// </summary>
        private string bizConsigneeUrl = "/station_consignee";

        /// <summary>
        /// CheckDeduction appends "/list" and GetDeductionDetails appends "/detailList" to this
        /// path.
        /// </summary>
        private string RechangeBizConsigneeUrl = "/station_consignee/rechange";

        /// <summary>
        /// Used only by SendToContacts.
        /// </summary>
        private string sendToContactsUrl = "/station_consignee/sendToContacts";

        /// <summary>
        /// Outside code cannot construct the class directly; objects are obtained through the
        /// Instance property.
        /// </summary>
        private  KdYunUpload() { }
        /// <summary>
        /// 获取云平台的Token
        /// </summary>
        public string Kedatoken { get { return TokenV1.Code; } }

        /// <summary>
        /// Each read calls Instance&lt;KdYunUpload&gt;.Create(); FindWeighing also goes through
        /// this property when it re-sends a ticket.
        /// </summary>
        public static KdYunUpload Instance { get { return global::Weighing.BLL.Instance<KdYunUpload>.Create(); } }

        public string WeightInfoViewName { get { return weightInfoViewName; } set { weightInfoViewName = value; } }

        /// <summary>
        /// Changing MaxUploadCnt affects only the data batch queries, not the fixed 50-row picture
        /// and video batches.
        /// </summary>
        public int MaxUploadCnt { get { return maxUploadCnt; } set { maxUploadCnt = value; } }
        #region 图片云服务

        /// <summary>
        /// 单例模式的称重数据上传
        /// </summary>
        public void UploadWeight()
        {
            //数据记录
            if (Options.DordadorUpLoadData)
            {
                // Only one of topString and limitString gets a value, chosen by DbType. With
                // MaxUploadCnt 20, SQL Server gets "select top 20 * from ..." while MySQL or
                // SQLite get "... ORDER BY updatedate desc limit 20". Any other DbType leaves both
                // empty, so no row cap is applied.
                string topString = string.Empty;
                string limitString = string.Empty;
                switch (DatabaseHelper.DbType)
                {
                    case DatabaseType.SqlServer:
                        topString = string.Format(" top {0}", MaxUploadCnt);
                        limitString = string.Empty;
                        break;
                    case DatabaseType.MySql:
                    case DatabaseType.Sqlite:
                        topString = string.Empty;
                        limitString = string.Format(" limit {0}", MaxUploadCnt);
                        break;
                }
                // With UploadCheckedOnly the filter is placed after the where clause and before
                // ORDER BY, so only rows with IsChecked = 1 are selected.
                string checkedString = string.Empty;
                if (Options.UploadCheckedOnly)
                {
                    checkedString = " and IsChecked = 1";
                }
                //上传前多最近的20条
                var whereString = $" where data_status <> '{WeightStatus.Undone}' and upload_flag in(1,10,99)  AND DATE_FORMAT(update_time,'%Y-%m-%d') = DATE_FORMAT(NOW(),'%Y-%m-%d')";
                // The where clause keeps rows not in the Undone state, whose upload_flag is 1, 10
                // or 99 and whose update_time falls on the current date, newest updatedate first.
                // Tickets set to 0 or -1 by an upload drop out of later batches.
                IEnumerable<weight_informationEntity> wisEntities = weight_informationBLL.Instance.GetList("select" + topString + " * from " + WeightInfoViewName + whereString + checkedString + " ORDER BY updatedate desc" + limitString);
                LogHelper.Trace($"查询到未上传数据{wisEntities.Count()}");
                // Each ticket runs in its own try block, so an exception for one serial number is
                // logged and the loop moves on to the next.
                foreach (var item in wisEntities)
                {
                    try
                    {
                        DordadorUploadData(item.serial_number);
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error("上传异常：" + ex.Message);
                        continue;
                    }
                }
            }
            //图片上传
            if (Options.DordadorUpLoadPicture)
            {
                // The picture phase has its own query with a fixed limit of 50 and no IsChecked
                // filter; DordadorUploadImage applies UploadCheckedOnly itself through
                // IsAllowUpload.
                IEnumerable<weight_informationEntity> wisEntities2 = weight_informationBLL.Instance.GetList("from view_weight_information_platform where upload_flag in(1,10,99) AND DATE_FORMAT(update_time,'%Y-%m-%d') = DATE_FORMAT(NOW(),'%Y-%m-%d') ORDER BY updatedate desc limit 50");
                LogHelper.Trace($"查询到未上传图片数据{wisEntities2.Count()}");
                foreach (var item in wisEntities2)
                {
                    try
                    {
                        //获取图片
                        string path = item.serial_number;
                        // The picture folder is built from prefixes of the serial number. For
                        // example, serial "ABCDEFGH01" gives PicturePath +
                        // "ABCD/ABCDEF/ABCDEFGH/". A serial shorter than 8 characters throws here.
                        // The catch below then skips that ticket only.
                        string PictruePath = Options.PicturePath + path.Substring(0, 4) + "/" + path.Substring(0, 6) + "/" + path.Substring(0, 8) + "/";

                        // Exceptions rethrown by DordadorUploadImage land in the catch below; its
                        // bool result is not used here.
                        DordadorUploadImage(item.serial_number, PictruePath);
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error("图片上传异常：" + ex.Message);
                        continue;
                    }
                }
            }

            // 视频上传
            if (Options.DordadorUpLoadVideo)
            {
                // Same selection as the picture phase; the folder below uses Options.VideoPath
                // with the same prefix layout of the serial number.
                IEnumerable<weight_informationEntity> wisEntities2 = weight_informationBLL.Instance.GetList("from view_weight_information_platform where upload_flag in(1,10,99) AND DATE_FORMAT(update_time,'%Y-%m-%d') = DATE_FORMAT(NOW(),'%Y-%m-%d') ORDER BY updatedate desc limit 50");
                LogHelper.Trace($"查询到未上传视频数据{wisEntities2.Count()}");
                foreach (var item in wisEntities2)
                {
                    try
                    {
                        //获取视频
                        string path = item.serial_number;
                        string PictruePath = Options.VideoPath + path.Substring(0, 4) + "/" + path.Substring(0, 6) + "/" + path.Substring(0, 8) + "/";

                        // DordadorUpLoadVideo can return false without touching the flag while the
                        // video delay window is open, so the ticket is selected again on a later
                        // call.
                        DordadorUpLoadVideo(item.serial_number, PictruePath);
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error("视频上传异常：" + ex.Message);
                        continue;
                    }

                }
            }

        }

        /// <summary>
        /// 进厂时称重的数据上传
        /// </summary>
        public void UploadWeightByZcState()
        {
            //数据记录
            if (Options.DordadorUpLoadData)
            {
                // Same TOP/LIMIT choice as in UploadWeight. Here whereString already ends with
                // ORDER BY, so limitString is appended straight after it, and UploadCheckedOnly
                // adds no filter to this query.
                string topString = string.Empty;
                string limitString = string.Empty;
                switch (DatabaseHelper.DbType)
                {
                    case DatabaseType.SqlServer:
                        topString = string.Format(" top {0}", MaxUploadCnt);
                        limitString = string.Empty;
                        break;
                    case DatabaseType.MySql:
                    case DatabaseType.Sqlite:
                        topString = string.Empty;
                        limitString = string.Format(" limit {0}", MaxUploadCnt);
                        break;
                }
                //上传前多最近的20条
                var whereString = $" where data_status <> '{WeightStatus.Undone}' and upload_flag in(1,10,99)  AND DATE_FORMAT(update_time,'%Y-%m-%d') = DATE_FORMAT(NOW(),'%Y-%m-%d') ORDER BY updatedate desc";
                IEnumerable<weight_informationEntity> wisEntities = weight_informationBLL.Instance.GetList("select" + topString + " * from " + WeightInfoViewName + whereString + limitString);
                LogHelper.Download($"查询到未上传数据{wisEntities.Count()}");
                foreach (var item in wisEntities)
                {
                    try
                    {
                        // Rows are selected by upload_flag, but passing true makes
                        // DordadorUploadData read and write in_upload_flag for each ticket.
                        DordadorUploadData(item.serial_number, true);
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error("上传异常：" + ex.Message);
                        continue;
                    }
                }
            }
            //图片上传
            if (Options.DordadorUpLoadPicture)
            {
                // The picture and video phases here filter on in_upload_flag, the column their
                // uploads update when called with true.
                IEnumerable<weight_informationEntity> wisEntities2 = weight_informationBLL.Instance.GetList("from view_weight_information_platform where in_upload_flag in(1,10,99) AND DATE_FORMAT(update_time,'%Y-%m-%d') = DATE_FORMAT(NOW(),'%Y-%m-%d') ORDER BY updatedate desc limit 50");
                LogHelper.Trace($"查询到未上传图片数据{wisEntities2.Count()}");
                foreach (var item in wisEntities2)
                {
                    try
                    {
                        //获取图片
                        string path = item.serial_number;
                        string PictruePath = Options.PicturePath + path.Substring(0, 4) + "/" + path.Substring(0, 6) + "/" + path.Substring(0, 8) + "/";

                        // The third argument makes whichever V1, V2 or V3 picture variant runs
                        // write in_upload_flag.
                        DordadorUploadImage(item.serial_number, PictruePath, true);
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error("图片上传异常：" + ex.Message);
                        continue;
                    }
                }
            }

            // 视频上传
            if (Options.DordadorUpLoadVideo)
            {
                IEnumerable<weight_informationEntity> wisEntities2 = weight_informationBLL.Instance.GetList("from view_weight_information_platform where in_upload_flag in(1,10,99) AND DATE_FORMAT(update_time,'%Y-%m-%d') = DATE_FORMAT(NOW(),'%Y-%m-%d') ORDER BY updatedate desc limit 50");
                LogHelper.Trace($"查询到未上传视频数据{wisEntities2.Count()}");
                foreach (var item in wisEntities2)
                {
                    try
                    {
                        //获取视频
                        string path = item.serial_number;
                        string PictruePath = Options.PicturePath + path.Substring(0, 4) + "/" + path.Substring(0, 6) + "/" + path.Substring(0, 8) + "/";

                        // Passing true routes the flag update to in_upload_flag in the video
                        // variant chosen by DordadorUpLoadVideo.
                        DordadorUpLoadVideo(item.serial_number, PictruePath, true);
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error("视频上传异常：" + ex.Message);
                        continue;
                    }
                }
            }
        }
        /// <summary>
        /// 传数据
        /// </summary>
        /// <param name="SN"></param>
        public bool DordadorUploadData(string SN, bool useZcState = false)
        {
            // Runs before any database work, so a failed token check costs one log line and leaves
            // the ticket's flag untouched.
            if (!CheckTokenV1())
            {
                LogHelper.Trace("DordadorUploadData检查token失败：" + (TokenV1 == null ? null : Json.ToJson(TokenV1, "yyyy-MM-dd HH:mm:ss")));
                return false;
            }

            // The column name is spliced into the SQL text and also used as a DataRow column name,
            // so both the view and weight_information must contain it.
            string surpportZcSql = useZcState ? "in_upload_flag" : "upload_flag";

            string sql = "";
            Dictionary<string, object> Dic = new Dictionary<string, object>();
            DataTable dt;
            try
            {
                if (Options.UploadCheckedOnly)
                {
                    // IsAllowUpload is consulted only when UploadCheckedOnly is set; a refused
                    // ticket returns false with its flag unchanged.
                    if (!weight_informationBLL.Instance.IsAllowUpload(SN))
                    {
                        LogHelper.Trace($"[{SN}]过磅单违章登记不可上传");
                        return false;
                    }
                }
                //获取上传的源数据
                sql = $"SELECT * FROM {WeightInfoViewName} WHERE serial_number = @serial_number";
                LogHelper.Trace("数据一：获取上传的源数据" + sql);
                // SN is passed as the value for @serial_number; only the first returned row is
                // read below.
                dt = weight_informationBLL.Instance.GetDataTable(sql, SN);
                if (dt != null)
                {
                    if (dt.Rows.Count < 1)
                    {
                        LogHelper.Error($"获取系统称重数据为空{SN}");
                        return false;
                    }

                    DataRow dr = dt.Rows[0];
                    var data_status = dr["data_status"]?.ToString();
                    // With DordadorUploadExceptUndone, tickets still in the Undone state are not
                    // sent and keep their flag.
                    if (Options.DordadorUploadExceptUndone && data_status == WeightStatus.Undone)
                    {
                        return false;
                    }

                    // The flag check runs only when the view exposes the column. "1" or an empty
                    // value means send; a value such as "0", "10" or "99" returns true at once
                    // without sending and without rewriting the flag.
                    if (dt.Columns.Contains(surpportZcSql))
                    {
                        string status = dr[surpportZcSql]?.ToString() ?? string.Empty;
                        if (!(status == "1" || status == string.Empty))
                        {
                            LogHelper.Download($"磅单[{SN}]数据状态[{status}],跳过不做上传");
                            return true;
                        }
                    }

                    LogHelper.Trace($"kuseZcState={surpportZcSql},{dr[surpportZcSql]?.ToString()}");

                    //转化上传数据
                    Dic = new Dictionary<string, object>();

                    LogHelper.Download(SN + " DordadorURL:" + Options.DordadorURL);
                    Dic["station_id"] = Options.DordadorStationId;
                    Dic["stationcode"] = Options.StationName;//"x地磅站";
                    Dic["weighingcode"] = dr["serial_number"].ToString();
                    Dic["weigher_id"] = dr["weigh1_name"].ToString();
                    // This value is overwritten further down by the scaled or the raw branch, so
                    // the gross_weight that is sent comes from there.
                    Dic["gross_weight"] = dr["weighing_weight"].ToString();
                    Dic["weighingtype"] = MultiLanguage.Instance.Trans(dt.Rows[0]["business_type"].ToString());
                    // Values go through ToString() and lose every WeightStatus.THF occurrence; a
                    // DBNull column becomes an empty string.
                    Dic["weighing_tare"] = dr["weighing_tare"].ToString().Replace(WeightStatus.THF, string.Empty);//预约皮重
                    Dic["sgtare"] = dr["sgtare"].ToString().Replace(WeightStatus.THF, string.Empty);//实际皮重
                    Dic["weighing_netto"] = dr["weighing_netto"].ToString().Replace(WeightStatus.THF, string.Empty);//预约净重
                    Dic["sgnetto"] = dr["sgnetto"].ToString().Replace(WeightStatus.THF, string.Empty);//实际净重

                    var material_name = dt.Rows[0]["material_name"].ToString();
                    Dic["material_name"] = material_name;
                    // maozhong and pizhong hold the actual gross and tare: sggross and sgtare when
                    // the view has them, otherwise weigh_gross and weigh_tare, each parsed with 0
                    // as the fallback.
                    float maozhong = 0, pizhong = 0;
                    if (dr.Table.Columns.Contains("sggross"))
                    {
                        maozhong = Utils.StrToFloat(dr["sggross"].ToString(), 0f);
                    }
                    else
                    {
                        maozhong = Utils.StrToFloat(dr["weigh_gross"].ToString(), 0f);
                    }
                    if (dr.Table.Columns.Contains("sgtare"))
                    {
                        pizhong = Utils.StrToFloat(dr["sgtare"].ToString(), 0f);
                    }
                    else
                    {
                        pizhong = Utils.StrToFloat(dr["weigh_tare"].ToString(), 0f);
                    }
                    // The scaled branch runs for the MaoPi material when IsUploadRawWeight is off.
                    // The name is lowercased before the comparison, so WeightType.MaoPi only
                    // matches if it is itself lowercase.
                    if (material_name?.ToLower() == WeightType.MaoPi && !Options.IsUploadRawWeight)
                    {
                        Dic["material_name"] = "标准毛皮";
                        // listZhong is reused for every parse, and float.TryParse sets it to 0
                        // when text does not parse, so a blank field sends 0 rather than the
                        // previous value. For example weighing_weight "12.5" sends gross_weight
                        // 12500.
                        float listZhong = 0;
                        float.TryParse(dt.Rows[0]["weighing_weight"].ToString(), out listZhong);
                        Dic["gross_weight"] = listZhong * 1000;
                        float.TryParse(dt.Rows[0]["weighing_tare"].ToString(), out listZhong);
                        Dic["tare_weight"] = listZhong * 1000;
                        float.TryParse(dt.Rows[0]["weighing_netto"].ToString(), out listZhong);
                        Dic["net_weight"] = listZhong * 1000;
                        float.TryParse(dt.Rows[0]["sgtare"].ToString(), out listZhong);
                        Dic["real_tare_weight"] = listZhong * 1000;
                        string realZhong = string.Empty;
                        // real_net_weight prefers weigh_taremediate and falls back to
                        // weighing_netto; if both are empty realZhong stays empty and 0 is sent.
                        if (dt.Rows[0]["weigh_taremediate"].ToString() != string.Empty)
                        {
                            realZhong = dt.Rows[0]["weigh_taremediate"].ToString();
                        }
                        else if (dt.Rows[0]["weighing_netto"].ToString() != string.Empty)
                        {
                            realZhong = dt.Rows[0]["weighing_netto"].ToString();
                        }
                        float.TryParse(realZhong, out listZhong);
                        Dic["real_net_weight"] = listZhong * 1000;
                        // The _abs fields are scaled the other way: maozhong 12500 gives
                        // gross_weight_abs 12.5. They are only sent when the view has a
                        // weigh_gross column.
                        if (dt.Columns.Contains("weigh_gross"))
                        {
                            Dic["gross_weight_abs"] = maozhong * 0.001;
                            Dic["tare_weight_abs"] = pizhong * 0.001;
                        }
                    }
                    else
                    {
                        // Raw branch: DataRow values are sent as stored, without ToString or THF
                        // removal, so their type is whatever the view returns.
                        Dic["gross_weight"] = dt.Rows[0]["weighing_weight"];
                        Dic["tare_weight"] = dt.Rows[0]["weighing_tare"];
                        Dic["net_weight"] = dt.Rows[0]["weighing_netto"];
                        Dic["real_tare_weight"] = dt.Rows[0]["sgtare"];
                        // zhong starts as an empty string, so when both source columns are empty
                        // real_net_weight is sent as "".
                        object zhong = string.Empty;
                        if (dt.Rows[0]["weigh_taremediate"].ToString() != string.Empty)
                        {
                            zhong = dt.Rows[0]["weigh_taremediate"];
                        }
                        else if (dt.Rows[0]["weighing_netto"].ToString() != string.Empty)
                        {
                            zhong = dt.Rows[0]["weighing_netto"];
                        }
                        Dic["real_net_weight"] = zhong;

                        if (dt.Columns.Contains("weigh_gross"))
                        {
                            // Unlike the scaled branch, maozhong and pizhong are sent here without
                            // scaling.
                            Dic["gross_weight_abs"] = maozhong;
                            Dic["tare_weight_abs"] = pizhong;
                        }
                    }

                    // "1" when gross is at least tare, e.g. 30.2 against 12.1; equal values,
                    // including both being 0 after unparseable text, also give "1".
                    Dic["is_sixnet"] = maozhong >= pizhong ? "1" : "0";
                    Dic["c_licence"] = dt.Rows[0]["c_licence"].ToString();
                    Dic["t_name"] = dt.Rows[0]["t_name"].ToString();
                    Dic["transport_name"] = dt.Rows[0]["transport_name"].ToString();
                    Dic["material_code"] = dt.Rows[0]["material_code"].ToString();

                    Dic["supplier_name"] = dt.Rows[0]["seller_name"].ToString();
                    Dic["customer_name"] = dt.Rows[0]["consignee_name"].ToString();
                    Dic["supplier_code"] = dt.Rows[0]["seller_number"].ToString();
                    Dic["customer_code"] = dt.Rows[0]["consignee_number"].ToString();
                    Dic["transport_code"] = dt.Rows[0]["transport_number"].ToString();

                    // A failed DateTime.TryParse leaves DateTime.MinValue, so an empty import_time
                    // sends weighing_date "0001-01-01 00:00:00"; weighing_outdate is only added
                    // when outtime parses.
                    DateTime.TryParse(dt.Rows[0]["import_time"].ToString(), out DateTime tmpImportTime);
                    Dic["weighing_date"] = tmpImportTime.ToString("yyyy-MM-dd HH:mm:ss");
                    if (DateTime.TryParse(dt.Rows[0]["outtime"].ToString(), out var tmpOuttime))
                    {
                        Dic["weighing_outdate"] = tmpOuttime.ToString("yyyy-MM-dd HH:mm:ss");
                    }

                    // weighing_date_gross repeats import_time and weighingtime comes from outtime;
                    // both fall back to the MinValue text like weighing_date, while
                    // weighing_date_tare is only added when weibegintime parses.
                    DateTime.TryParse(dt.Rows[0]["import_time"].ToString(), out DateTime r_sgzhongx);
                    Dic["weighing_date_gross"] = r_sgzhongx.ToString("yyyy-MM-dd HH:mm:ss");
                    if (DateTime.TryParse(dt.Rows[0]["weibegintime"].ToString(), out DateTime r_sgpizhongx))
                    {
                        Dic["weighing_date_tare"] = r_sgpizhongx.ToString("yyyy-MM-dd HH:mm:ss");
                    }
                    DateTime.TryParse(dt.Rows[0]["outtime"].ToString(), out var r_sgmaozhongx);
                    Dic["weighingtime"] = r_sgmaozhongx.ToString("yyyy-MM-dd HH:mm:ss");

                    Dic["weigher2_id"] = dt.Rows[0]["weigh2_name"].ToString();

                    DateTime.TryParse(dt.Rows[0]["updatedate"].ToString(), out DateTime r_weight_update);
                    Dic["weight_update_time"] = r_weight_update.ToString("yyyy-MM-dd HH:mm:ss");

                    //数据状态：
                    int tmpDataStatus = 0;
                    // The status goes out as text in data_status and as a number in
                    // data_status_id. Only SecondUnfinished (2) and SaveTemp (1) get a nonzero id;
                    // every other status sends 0, and a status matching no case leaves the
                    // data_status key out.
                    var dataStatus = dt.Rows[0]["data_status"]?.ToString();
                    switch (dataStatus)
                    {
                        case WeightStatus.SecondUnfinished://二次未完成 
                            Dic["data_status"] = "二次未完成";
                            tmpDataStatus = 2;
                            break;
                        case WeightStatus.SaveTemp://暂时保存
                            Dic["data_status"] = "暂存";
                            tmpDataStatus = 1;
                            break;
                        case WeightStatus.Undone://未完成（司机上磅左侧检查未完成）
                            Dic["data_status"] = "未完成";
                            tmpDataStatus = 0;
                            break;
                        case WeightStatus.Update:
                            Dic["data_status"] = "修改";
                            break;
                        case WeightStatus.Completed://已完成
                            Dic["data_status"] = "完成";
                            break;
                        case WeightStatus.DB:
                            Dic["data_status"] = "倒磅";
                            break;
                    }
                    Dic["data_status_id"] = tmpDataStatus;
                    Dic["deduct_weight"] = dt.Rows[0]["deduct_weight"].ToString().Replace(WeightStatus.THF, string.Empty);
                    Dic["checker"] = dt.Rows[0]["check_name"].ToString();

                    // bool.TryParse accepts only "True" or "False" text in any letter case, so
                    // "True" sends check_status "0" while "False", an empty value or any other
                    // text sends "1".
                    bool.TryParse(dt.Rows[0]["IsChecked"]?.ToString(), out var result);
                    Dic["check_status"] = result ? "0" : "1";
                    Dic["upload_status"] = "0";
                    //签章信息
                    for (int i = 1; i <= 40; i++)
                    {
                        // Copies ysign1 through ysign40 where the view has those columns; a
                        // missing one is logged at Debug level and simply left out of the payload.
                        string colName = "ysign" + i.ToString();

                        if (dt.Columns.Contains(colName))
                        {
                            Dic[colName] = dt.Rows[0][colName].ToString();
                        }
                        else
                        {
                            LogHelper.Debug("未找到数据库字段：" + colName);
                        }
                    }
                    //签章图片：签名
                    Dic["ysign10img"] = dt.Rows[0]["name_photo"].ToString();
                    //进出厂信息
                    Dic["weighing_in_datetime"] = dt.Rows[0]["inttime"].ToString();
                    Dic["ysign3img"] = dt.Rows[0]["ysign3img"].ToString();
                    Dic["ysign4img"] = dt.Rows[0]["ysign4img"].ToString();
                    Dic["weigh_isgross"] = dt.Rows[0]["weigh_isgross"].ToString();
                    Dic["C_REMARK"] = dt.Rows[0]["C_REMARK"].ToString();
                    Dic["note"] = dt.Rows[0]["C_REMARK"].ToString();
                    Dic["remark"] = dt.Rows[0]["C_REMARK"].ToString();
                    Dic["weighing_out_datetime"] = dt.Rows[0]["outtime"].ToString();
                    Dic["weighing_out_weight"] = dt.Rows[0]["weigh_issgross"].ToString();
                    // loading_status is omitted only when it is 3 and DonotUpdateLoading is set;
                    // an unparseable value becomes 0 and is sent as "0".
                    int.TryParse(dt.Rows[0]["loading_status"].ToString(), out int loadingStatus);
                    if (loadingStatus != 3 || !Options.DonotUpdateLoading)
                    {
                        Dic["loading_status"] = loadingStatus.ToString();
                    }
                    // authorizeKey goes into the request but is removed from the copy that is
                    // logged below.
                    Dic["authorizeKey"] = DownloadData.Instance.AuthorizeKey;
                    Dic["car_plan_serial"] = dt.Rows[0]["car_serial"].ToString();
                    Dic["plant_id"] = dt.Rows[0]["plant_id"].ToString();
                    var client = new JalleLix.JalleLix();

                    var logDic = Dic.Where(kv => kv.Key != "authorizeKey").ToDictionary(kv => kv.Key, kv => kv.Value);
                    LogHelper.Download("磅单[" + SN + "] 上传数据=" + Json.ToJson(logDic, "yyyy-MM-dd HH:mm:ss"));
                    LogHelper.Download("磅单[" + SN + "] 使用KedaToken");
                    // The base address is normalised to exactly one trailing slash, and the token
                    // is read from TokenV1.Code through Kedatoken at the moment of the call.
                    var returnMsg = client.UploadDataV2(Options.DordadorURL.TrimEnd('/') + "/", Kedatoken, Dic);
                    // A null reply skips both branches and ends at the trailing update that sets
                    // the flag to 99.
                    if (returnMsg != null)
                    {
                        LogHelper.Download("[" + SN + "] returnmsg" + Json.ToJson(returnMsg, "yyyy-MM-dd HH:mm:ss"));
                        if (returnMsg.Type == ResultType.Fiald)
                        {
                            LogHelper.Download("[" + SN + "] 上传失败" + returnMsg.Message);
                            // For these two token messages only the cached TokenV1.Code is
                            // cleared; the flag is then set to 99 by the trailing update after the
                            // try block, like every failure path that does not return.
                            if (returnMsg.Message == "请检查过磅站ID和过磅员ID" || returnMsg.Message?.Contains("该值Token无效") == true)
                            {
                                TokenV1.Code = string.Empty;
                                LogHelper.Download("[" + SN + "] Token异常，将重新获取Token！");
                            }
                            else
                            {
                                //只记录更新，不记录上传次数
                                sql = $@"update weight_information set {surpportZcSql}=99,updatedate=NOW() WHERE serial_number = @serial_number";
                                // Other reported failures set the flag to 99 here; control then
                                // also reaches the trailing update, which writes 99 again and
                                // returns false.
                                if (weight_informationBLL.Instance.Execute(sql, SN) < 1)
                                {
                                    LogHelper.Download($"更新{surpportZcSql}记录失败{sql}");
                                }
                                else
                                    LogHelper.Download($"更新{surpportZcSql}标记完成，不重复上传");
                            }
                        }
                        else
                        {
                            LogHelper.Download("云平台磅单数据上传成功：" + SN);
                            DayLogBLL.Instance.WriteLog(string.Format("[云平台]数据上传成功[{0},{1},{2}]", SN, Dic["weigher_id"], Dic["data_status"]));
                            //更新当前记录
                            sql = $@"update weight_information set {surpportZcSql}=0,updatedate=@updatedate WHERE serial_number = @serial_number";
                            // Success sets the flag to 0 with the current time, which removes the
                            // ticket from the 1, 10, 99 batch query; true is returned even if this
                            // update changes no row.
                            if (weight_informationBLL.Instance.Execute(sql, DateTime.Now, SN) < 1)
                            {
                                LogHelper.Download($"更新{surpportZcSql}记录失败{sql}");
                            }
                            return true;
                        }
                    }
                }
                else
                {
                    LogHelper.Trace("数据一：获取数据为空" + sql);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("[" + SN + "]上传错误:" + ex.Message);
            }
            //更新当前记录
            sql = $@"update weight_information set {surpportZcSql}=99,updatedate=NOW() WHERE serial_number = @serial_number";
            // Shared failure exit: an exception, a null table, a null reply or a reported failure
            // ends here and marks the ticket 99, so the batch query picks it up again.
            weight_informationBLL.Instance.Execute(sql, SN);
            return false;
        }


        /// <summary>
        /// 获取oss阿里云Token
        /// </summary>
        /// <returns></returns>
        public OssTokenModel GetOssToken()
        {
            // Fetches on first use and again once expiration is earlier than DateTime.Now;
            // otherwise the cached Token is returned. If GetKeyInfo gives null, Token stays null
            // and the next call tries again.
            if (this.Token == null)
            {
                Token = GetKeyInfo();
            }
            else if (Token.expiration < DateTime.Now)
            {
                Token = GetKeyInfo();
            }
            return Token;
        }


        /// <summary>
        /// 获取Oss的秘钥
        /// </summary>
        /// <returns></returns>
        public OssTokenModel GetKeyInfo()
        {
            // Asks DordadorImageURL for credentials with the authorize key; returns null when the
            // reply type is not Success, when Data is null, or when the JSON text of Data
            // deserialises to null.
            var client = new JalleLix.JalleLix();
            var result = client.GetOssToken(Options.DordadorImageURL, DownloadData.Instance.AuthorizeKey);
            if (result.Type == ResultType.Success)
            {
                object data = result.Data;
                OssTokenModel ossToken = (data != null) ? Json.ToObject<OssTokenModel>(data.ToString()) : null;
                if (ossToken != null)
                {
                    return ossToken;
                }
            }
            return null;
        }

        /// <summary>
        /// 图片上传
        /// </summary>
        public bool DordadorUploadImage(string SN, string picPath, bool useZcState = false)
        {
            bool success = false;
            try
            {
                LogHelper.Download("云平台图片开始上传：" + SN);

                if (Options.UploadCheckedOnly)
                {
                    if (!weight_informationBLL.Instance.IsAllowUpload(SN))
                    {
                        LogHelper.Trace($"[{SN}]过磅单违章登记不可上传");
                        return false;
                    }
                }
                // Exactly one variant runs: EnableOssUpload takes precedence over
                // EnableReturnOssUrl, and V1 runs when neither is set. The chosen variant does its
                // own flag updates.
                if (Options.EnableOssUpload)
                {
                    success = DordadorUploadImageV3(SN, picPath, useZcState);
                }
                else if (Options.EnableReturnOssUrl)
                {
                    success = DordadorUploadImageV2(SN, picPath, useZcState);
                }
                else
                {
                    success = DordadorUploadImageV1(SN, picPath, useZcState);
                }

                string stateStr = success ? "成功" : "失败";
                LogHelper.Download("云平台图片上传[" + SN + "] " + stateStr);
            }
            catch (Exception)
            {
                // Rethrows with the original stack, so the batch loops log the error per ticket;
                // nothing here changes the flag.
                throw;
            }
            return success;
        }
        /// <summary>
        /// 视频上传
        /// </summary>
        public bool DordadorUpLoadVideo(string SN, string videoPath, bool useZcState = false)
        {
            bool success = false;
            if (Options.UploadCheckedOnly)
            {
                if (!weight_informationBLL.Instance.IsAllowUpload(SN))
                {
                    LogHelper.Trace($"[{SN}]过磅单违章登记不可上传");
                    return false;
                }
            }
            // Same variant order as DordadorUploadImage, but with no try block or result logging,
            // so any exception from a variant reaches the caller directly.
            if (Options.EnableOssUpload)
            {
                success = DordadorUpLoadVideoV3(SN, videoPath, useZcState);
            }
            else if (Options.EnableReturnOssUrl)
            {
                success = DordadorUpLoadVideoV2(SN, videoPath, useZcState);
            }
            else
            {
                success = DordadorUpLoadVideoV1(SN, videoPath, useZcState);
            }
            return success;
        }

        /// <summary>
        /// 图片上传：新Oss方式
        /// </summary>
        /// <returns></returns>
        public bool DordadorUploadImageV3(string SN, string PictruePath, bool useZcState = false)
        {
            // Uploads every matching picture straight to OSS with temporary credentials, records
            // each URL in Sys_Upload and sets the flag to 0 if at least one file went up. It
            // returns true whenever the outer try completes, even with no files or no success, in
            // which case the flag is untouched; an exception outside the per-file loop sets 99 and
            // returns false.
            string surpportZcSql = useZcState ? "in_upload_flag" : "upload_flag";
            try
            {
                weight_informationEntity info = weight_informationBLL.Instance.Get((weight_informationEntity w) => w.serial_number == SN);
                if (info == null)
                {
                    LogHelper.Error("称重信息不存在：" + SN);
                    return false;
                }
                OssTokenModel ossInfo = GetOssToken();
                if (ossInfo == null)
                {
                    LogHelper.Error("OSS Init Failed！" + SN);
                    return false;
                }
                OssHelper ossHelper = new OssHelper(ossInfo.accessKeyId, ossInfo.accessKeySecret, ossInfo.securityToken);
                string[] fileNames;
                // Picture files are any top-level names containing SN; the car plan files added
                // next have no SN filter.
                fileNames = FileHelper.GetFiles(PictruePath, "*" + SN + "*", SearchOption.TopDirectoryOnly);
                List<string> imagesAll = new List<string>();
                imagesAll.AddRange(fileNames);

                // Maps PortName to ShowName for enabled camera or picture ports. ToDictionary
                // throws on two ports with the same PortName, which here ends in the outer catch
                // with flag 99.
                var accessPorts = NetPortBLL.Instance.GetList(t => t.Enble == true && (t.PortName.Contains(NetPortEntity.TYPE_CAMERA) || t.PortName.Contains(NetPortEntity.TYPE_IPPIC))).ToDictionary(t => t.PortName, v => v.ShowName);
                int uploadSuccessCnt = 0;

                //计划单图片上传
                if (Options.EnableUploadCarPlanPic)
                {
                    // When EnableUploadCarPlanPic is on, every file in PicturePath plus the
                    // ticket's car_serial folder is added; those names still need a "##" separator
                    // to pass the split check below.
                    string carPlanfilePath = Options.PicturePath + info.car_serial + "/";
                    var carPlanFiles = FileHelper.GetFiles(carPlanfilePath, $"*", SearchOption.TopDirectoryOnly);
                    imagesAll.AddRange(carPlanFiles);
                }

                var allpath = imagesAll.ToArray();

                foreach (var imageItem in allpath)
                {
                    try
                    {
                        string localPath = imageItem;
                        FileInfo fileInfo = new FileInfo(localPath);
                        string tmpFileName = fileInfo.Name;

                        // Names without a "##" separator give fewer than two parts and are skipped
                        // without counting as failures.
                        var vals = Utils.SplitString(tmpFileName, "##");
                        if (vals.Length < 2)
                        {
                            continue;
                        }

                        string picType = string.Empty, channel = string.Empty, index = string.Empty;
                        byte[] fileBytes = KDImage.DecodeToBytes(localPath);
                        // Removing "_0" before ".jpg" gives the uploaded name, e.g. "A_0.jpg"
                        // becomes "A.jpg"; other names are kept as they are.
                        string uploadfileName = tmpFileName.Replace("_0.jpg", ".jpg"); //_0表示进厂图片
                        // Scan, "_6." and "_9." files get a fixed category; every other file takes
                        // its channel and index from the third and fourth "##" parts and may be
                        // tagged by "_4." or "_5.".
                        if (tmpFileName.IndexOf("#扫描##") > -1)
                        {
                            picType = "扫描";
                        }
                        else if (tmpFileName.IndexOf("_6.") > -1)
                        {
                            picType = "火车";
                        }
                        else if (tmpFileName.IndexOf("_9.") > -1)
                        {
                            picType = "红外线";
                        }
                        else
                        {
                            channel = vals[2];
                            index = vals[3];

                            if (tmpFileName.IndexOf("_4.") > -1)
                            {
                                picType = "按钮";
                            }
                            else if (tmpFileName.IndexOf("_5.") > -1)
                            {
                                picType = "出厂车牌";
                            }

                            // Both camera spellings are folded to "ipcamera" before the lookup, so
                            // the port key is that lowercase channel followed by the index text.
                            if (channel == "IPCamera" || channel == NetPortEntity.TYPE_CAMERA)
                            {
                                channel = "ipcamera";
                            }

                            // When channel plus index names an enabled port, its ShowName is put
                            // in front of the tag, e.g. ShowName "Gate" with a "_4." file gives
                            // "Gate按钮".
                            if (accessPorts.ContainsKey(channel + index))
                            {
                                picType = accessPorts[channel + index] + picType;
                            }
                        }

                        // The object key groups files by station, ticket and category; an empty
                        // picType leaves an empty segment between two slashes.
                        string savePath = $"plant_picture/{Options.DordadorStationId}/{SN}/{picType}/{uploadfileName}";

                        //上传文件（已经包含重试次数）
                        ossHelper.Upload(savePath, localPath, fileBytes);
                        //生成链接
                        string pictureUrl = ossHelper.BuildUrl(savePath);

                        // Only a non-empty URL counts as success. A Sys_Upload row is added once
                        // per local file name, so uploading the same file again reuses the
                        // existing row and still counts.
                        if (!pictureUrl.IsEmpty())
                        {
                            var file = Sys_UploadBLL.Instance.Get(e => e.F_FilePath == tmpFileName);
                            if (file == null)
                            {
                                file = new Sys_UploadEntity();
                                file.Create();
                                file.F_SerialNumber = SN;//单据号
                                file.F_Type = "oss";//img路径
                                // F_PicType is set only when channel plus index matches a port;
                                // other records keep it unset.
                                if (accessPorts.ContainsKey(channel + index))
                                {
                                    file.F_PicType = picType;//img类型
                                }
                                file.F_FilePath = tmpFileName; //本地文件名
                                file.F_DownloadUrl = pictureUrl;//服务器上路径
                                Sys_UploadBLL.Instance.Save(file);
                            }
                            uploadSuccessCnt++;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure on one file is logged with its path and the loop continues; it
                        // changes neither the count nor the flag.
                        LogHelper.Error("图片OSS上传异常[{0}]", imageItem, ex);
                        continue;
                    }
                }

                // One success is enough to mark the ticket 0; with none, the flag keeps its value
                // and the ticket stays in later batches.
                if (uploadSuccessCnt > 0)
                {
                    weight_informationBLL.Instance.Execute($"update weight_information set {surpportZcSql}=0,updatedate=NOW() where serial_number=@serial_number", SN);
                }
                return true;
            }
            catch (Exception ex)
            {
                //未知服务异常
                weight_informationBLL.Instance.Execute($"update weight_information set {surpportZcSql}=99,updatedate=NOW() where serial_number=@serial_number", SN);
                LogHelper.Error("图片OSS上传异常[{0}]", SN, ex);
                return false;
            }
        }

        /// <summary>
        /// 视频上传OssV3: Oss
        /// </summary>
        /// <returns></returns>
        public bool DordadorUpLoadVideoV3(string SN, string videoPath, bool useZcState = false)
        {
            // Uploads each video whose name starts with SN to OSS and records it in Sys_Upload.
            // The flag becomes 0 when no file failed, including the no-file case once the delay
            // has passed, and 99 after an exception; the result is true only if at least one file
            // went up.
            string surpportZcSql = useZcState ? "in_upload_flag" : "upload_flag";
            try
            {
                var info = weight_informationBLL.Instance.Get(w => w.serial_number == SN);
                if (info == null)
                {
                    LogHelper.Error("称重信息检索异常！" + SN);
                    return false;
                }

                LogHelper.Trace(SN + " 当前视频路径" + videoPath);

                // update_time is text; if it does not parse, updatetime is MinValue and the delay
                // never applies. With a 5-minute delay and update_time 10:00, calls before 10:05
                // return false and leave the flag as it is.
                DateTime.TryParse(info.update_time, out var updatetime);
                if (Options.IsUploadVideoDelay && updatetime.AddMinutes(Options.UploadVideoDelayMinutes) > DateTime.Now)
                {
                    LogHelper.Trace(string.Format("[{0}]延期[{1}]分钟处理(判断间隔更新时间[{2}]距当前时间[{3}]少)", SN, Options.UploadVideoDelayMinutes, updatetime.ToString("yyyy-MM-dd HH:mm:ss"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                    return false;
                }

                OssTokenModel ossInfo = GetOssToken();
                if (ossInfo == null)
                {
                    LogHelper.Error("OSS Init Failed！" + SN);
                    return false;
                }
                //初始化OssHelper
                OssHelper ossHelper = new OssHelper(ossInfo.accessKeyId, ossInfo.accessKeySecret, ossInfo.securityToken);
                int successCnt = 0;
                int failedCnt = 0;
                // Only top-level files whose names begin with SN are taken, unlike the "*SN*"
                // pattern used for pictures.
                string[] videoFiless = FileHelper.GetFiles(videoPath, string.Concat(SN, "*"), SearchOption.TopDirectoryOnly);

                // With no file found the ticket is marked 0 so it stops being retried, unless the
                // delay window is still open.
                if (videoFiless == null || videoFiless.Length == 0)
                {
                    LogHelper.Trace(SN + " can not found relative video:" + videoPath);

                    if (Options.IsUploadVideoDelay && updatetime.AddMinutes(Options.UploadVideoDelayMinutes) > DateTime.Now)
                    {
                        LogHelper.Trace(SN + "待检索视频,延期处理(判断间隔更新时间[" + updatetime.ToString("yyyy-MM-dd HH:mm:ss") + "]距当前时间[" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "]少)");
                    }
                    else
                    {
                        LogHelper.Trace(SN + "待检索视频无延时处理（优先更新磅单标记）");
                        weight_informationBLL.Instance.Execute($"update weight_information set {surpportZcSql}=0,updatedate=NOW() where serial_number=@serial_number", SN);
                    }
                    return false;
                }

                LogHelper.Trace(string.Format("检索视频{0}", videoFiless.Length));
                foreach (string localVideoFile in videoFiless)
                {
                    string tmpFileName = Path.GetFileNameWithoutExtension(localVideoFile);

                    string picType = string.Empty;
                    // Paths containing "#1##" are filed as entry and "#2##" as exit; any other
                    // path gets an empty picture type.
                    if (localVideoFile.ToLower().IndexOf("#1##") > -1)
                    {
                        picType = "进厂";
                    }
                    else if (localVideoFile.ToLower().IndexOf("#2##") > -1)
                    {
                        picType = "出厂";
                    }

                    // Every video is stored under an .mp4 key whatever its local extension.
                    string savePath = $"plant_video/{Options.DordadorStationId}/{SN}/{tmpFileName}.mp4";

                    //上传文件（已经包含重试次数）
                    ossHelper.Upload(savePath, localVideoFile);
                    //生成链接
                    string pictureUrl = ossHelper.BuildUrl(savePath);

                    if (!pictureUrl.IsEmpty())
                    {
                        // The existing-record check uses the full local path here, while pictures
                        // are matched by file name only.
                        var uploadEntity = Sys_UploadBLL.Instance.Get(e => e.F_FilePath == localVideoFile);
                        if (uploadEntity == null)
                        {
                            uploadEntity = new Sys_UploadEntity();
                            uploadEntity.Create();
                            uploadEntity.F_SerialNumber = SN;//单据号
                            uploadEntity.F_Type = "视频";
                            uploadEntity.F_PicType = picType;
                            uploadEntity.F_FilePath = localVideoFile; //本地文件
                            uploadEntity.F_DownloadUrl = pictureUrl;//服务器上路径
                            Sys_UploadBLL.Instance.Save(uploadEntity);
                        }
                        successCnt++;
                    }
                    else
                    {
                        failedCnt++;
                    }
                }

                LogHelper.Trace(string.Format("[{0}] 上传视频数量，OK，[{1}], Failed,[{2}] ", SN, successCnt, failedCnt));
                // A single empty URL leaves the flag unchanged, so the ticket is retried and files
                // that already went up are uploaded again under the same keys.
                if (failedCnt == 0)
                {
                    weight_informationBLL.Instance.Execute($"update weight_information set {surpportZcSql}=0,updatedate=NOW() where serial_number=@serial_number", SN);
                }
                return successCnt > 0;
            }
            catch (Exception ex)
            {
                LogHelper.Error("视频OSS Exception", ex);
            }
            // Reached only after the catch, since every path inside the try returns.
            weight_informationBLL.Instance.Execute($"update weight_information set {surpportZcSql}=99,updatedate=NOW() where serial_number=@serial_number", SN);
            return false;
        }

        /// <summary>
        /// 图片上传
        /// </summary>
        /// <returns></returns>
        public bool DordadorUploadImageV2(string SN, string PictruePath, bool useZcState = false)
        {
            // Sends all matching pictures in one UploadImage request as three parallel arrays and
            // stores the returned URLs. The flag becomes 0 when the reply is Success with exactly
            // one URL per array slot and 99 for any other reply; a failed token check or an
            // exception returns false without touching it.
            if (!CheckTokenV1())
            {
                LogHelper.Trace("DordadorUploadImage检查token");
                return false;
            }

            string surpportZcSql = useZcState ? "in_upload_flag" : "upload_flag";
            try
            {
                weight_informationEntity info = weight_informationBLL.Instance.Get(w => w.serial_number == SN);
                if (info == null)
                {
                    LogHelper.Error("称重信息不存在：" + SN);
                    return false;
                }
                var paramms = new Dictionary<string, object>();
                paramms.Add("station_id_weighingcode", Options.DordadorStationId + "/" + SN + "/");
                string[] fileNames;
                fileNames = FileHelper.GetFiles(PictruePath, "*" + SN + "*", SearchOption.TopDirectoryOnly);
                List<string> imagesAll = new List<string>();
                imagesAll.AddRange(fileNames);

                var accessPorts = NetPortBLL.Instance.GetList(t => t.Enble == true && (t.PortName.Contains(NetPortEntity.TYPE_CAMERA) || t.PortName.Contains(NetPortEntity.TYPE_IPPIC))).ToDictionary(t => t.PortName, v => v.ShowName);

                //计划单图片上传
                if (Options.EnableUploadCarPlanPic)
                {
                    string carPlanfilePath = Options.PicturePath + info.car_serial + "/";
                    var carPlanFiles = FileHelper.GetFiles(carPlanfilePath, $"*", SearchOption.TopDirectoryOnly);

                    imagesAll.AddRange(carPlanFiles);
                }

                // The arrays are sized to every found file; a skipped name or an unmatched port
                // leaves its three slots null, and those slots are still sent and still count
                // toward the length check below.
                var allpath = imagesAll.ToArray();
                var len = allpath.Length;
                string[] picturestring = new string[len];
                string[] pictureName = new string[len];
                string[] picType = new string[len];
                for (int i = 0; i < len; i++)
                {
                    var picItem = allpath[i];
                    string tmpFileName = new FileInfo(picItem).Name;

                    var vals = Utils.SplitString(tmpFileName, "##");
                    if (vals.Length < 2)
                    {
                        continue;
                    }

                    // Scan, "_6." and "_9." files are sent with a fixed scene whatever their port;
                    // scan names also lose "_0" before ".jpg".
                    if (tmpFileName.IndexOf("#扫描##") > -1)
                    {
                        picturestring[i] = tmpFileName.Replace("_0.jpg", ".jpg");
                        picType[i] = "扫描";
                        pictureName[i] = KDImage.DecodeToBase64(picItem);
                        continue;
                    }
                    if (tmpFileName.IndexOf("_6.") > -1)
                    {
                        picturestring[i] = tmpFileName;
                        picType[i] = "火车";
                        pictureName[i] = KDImage.DecodeToBase64(picItem);
                        continue;
                    }
                    if (tmpFileName.IndexOf("_9.") > -1)
                    {
                        picturestring[i] = tmpFileName;
                        picType[i] = "红外线";
                        pictureName[i] = KDImage.DecodeToBase64(picItem);
                        continue;
                    }

                    // Same channel and index handling as in DordadorUploadImageV3, except that a
                    // file here is only filled in when its port key is found.
                    var channel = vals[2];
                    var index = vals[3];

                    string suffix = string.Empty;
                    if (tmpFileName.IndexOf("_4.") > -1)
                    {
                        suffix = "按钮";
                    }
                    else if (tmpFileName.IndexOf("_5.") > -1)
                    {
                        suffix = "出厂车牌";
                    }

                    if (channel == "IPCamera" || channel == NetPortEntity.TYPE_CAMERA)
                    {
                        channel = "ipcamera";
                    }

                    if (accessPorts.ContainsKey(channel + index))
                    {
                        picturestring[i] = tmpFileName.Replace("_0.jpg", ".jpg");
                        picType[i] = accessPorts[channel + index] + suffix;
                        pictureName[i] = StaticClass.KDToString(picItem);
                    }
                }

                // plant_file_scene carries the categories, plant_file the encoded image data and
                // plant_file_origin the file names, slot by slot.
                paramms.Add("plant_file_scene", picType);
                paramms.Add("plant_file", pictureName);
                paramms.Add("plant_file_origin", picturestring);
                paramms["authorizeKey"] = DownloadData.Instance.AuthorizeKey;//赋值授权码
                var client = new JalleLix.JalleLix();
                LogHelper.Trace(string.Format("告警图片上传,共生成{0}张图片", picturestring.Length));
                var returnMsg = client.UploadImage(Options.DordadorImageURL, paramms, Kedatoken);
                if (returnMsg.Type == ResultType.Success)
                {
                    LogHelper.Trace("告警图片上传成功");
                    object data = returnMsg.Data;
                    string[] urls = (data != null) ? Json.ToObject<string[]>(data.ToString()) : null;
                    if (urls != null)
                    {
                        // URLs are paired with slots by position, so the reply must list them in
                        // the order sent; a count mismatch falls through to the 99 update.
                        if (urls.Length == picturestring.Length)
                        {
                            List<Sys_UploadEntity> files = new List<Sys_UploadEntity>();
                            for (int i3 = 0; i3 < urls.Length; i3++)
                            {
                                var file = new Sys_UploadEntity();
                                file.Create();
                                file.F_SerialNumber = SN;//单据号
                                file.F_Type = "oss";//img路径
                                file.F_PicType = picType[i3];//img类型
                                // The stored path turns ".jpg" back into "_0.jpg", e.g. "A.jpg"
                                // becomes "A_0.jpg", matching the local name of pictures that had
                                // the "_0" suffix.
                                file.F_FilePath = picturestring[i3].Replace(".jpg", "_0.jpg"); //本地文件名
                                file.F_DownloadUrl = urls[i3];//服务器上路径
                                files.Add(file);
                            }
                            // All records are written in one BulkSave call before the flag update.
                            Sys_UploadBLL.Instance.BulkSave(files);
                            LogHelper.Trace("告警图片上传成功[" + SN + "]" + Options.DordadorImageURL);

                            //更新文件URL字段
                            weight_informationBLL.Instance.Execute($"update weight_information set {surpportZcSql}=0,updatedate=NOW() where serial_number=@serial_number", SN);

                            return true;
                        }
                    }
                }

                LogHelper.Error("云平台图片上传接口出错[{0}]{1}", SN, Json.ToJson(returnMsg, "yyyy-MM-dd HH:mm:ss"));
                weight_informationBLL.Instance.Execute($"update weight_information set {surpportZcSql}=99,updatedate=NOW() where serial_number=@serial_number", SN);
                return false;
            }
            catch (Exception Ex)
            {
                LogHelper.Error("图片V2上传异常-{0}", SN, Ex);
                return false;
            }
        }

        /// <summary>
        /// 视频上传
        /// </summary>
        /// <returns></returns>
        public bool DordadorUpLoadVideoV2(string SN, string videoPath, bool useZcState = false)
        {
            // Uploads each video file in its own UploadVideo request. The flag is written after
            // every file, 0 on success and 99 on failure, so the last file decides it: with two
            // files where the first succeeds and the second fails, the ticket ends at 99. Returns
            // true if any file succeeded.
            if (!CheckTokenV1())
            {
                LogHelper.Trace($"DordadorUpLoadVideo检查token");
                return false;
            }

            LogHelper.Trace(SN + "上传视频到" + videoPath);
            string surpportZcSql = useZcState ? "in_upload_flag" : "upload_flag";
            var client = new JalleLix.JalleLix();
            try
            {
                var info = weight_informationBLL.Instance.Get(w => w.serial_number == SN);
                if (info == null)
                {
                    LogHelper.Error("称重信息检索异常！" + SN);
                    return false;
                }

                // Reads update_time from the entity, as V3 does; V1 reads updatedate from the view
                // instead.
                DateTime.TryParse(info.update_time, out var updatetime);
                if (Options.IsUploadVideoDelay && updatetime.AddMinutes(Options.UploadVideoDelayMinutes) > DateTime.Now)
                {
                    LogHelper.Trace(string.Format("[{0}]延期[{1}]分钟处理(判断间隔更新时间[{2}]距当前时间[{3}]少)", SN, Options.UploadVideoDelayMinutes, updatetime.ToString("yyyy-MM-dd HH:mm:ss"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                    return false;
                }
                int successCnt = 0;
                int failedCnt = 0;
                var videoFiless = FileHelper.GetFiles(videoPath, string.Concat(SN, "*"), SearchOption.TopDirectoryOnly);

                if (videoFiless == null || videoFiless.Length == 0)
                {
                    LogHelper.Trace(SN + "未检索到视频文件" + videoPath);

                    if (Options.IsUploadVideoDelay && updatetime.AddMinutes(Options.UploadVideoDelayMinutes) > DateTime.Now)
                    {
                        LogHelper.Trace(SN + "待检索视频,延期处理(判断间隔更新时间[" + updatetime.ToString("yyyy-MM-dd HH:mm:ss") + "]距当前时间[" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "]少)");
                    }
                    else
                    {
                        LogHelper.Trace(SN + "待检索视频无延时处理（优先更新磅单标记）");
                        weight_informationBLL.Instance.Execute($"update weight_information set {surpportZcSql}=0,updatedate=NOW() where serial_number=@serial_number", SN);
                    }
                    return false;
                }
                // Only enabled TYPE_IPPIC ports are looked up here, keyed by TYPE_IPPIC followed
                // by the third "##" part of the file name.
                var accessPorts = NetPortBLL.Instance.GetList(t => t.Enble == true && t.PortName.Contains(NetPortEntity.TYPE_IPPIC)).ToDictionary(t => t.PortName, v => v.ShowName);

                foreach (string videoFile in videoFiless)
                {
                    Dictionary<string, string> videoParamms = new Dictionary<string, string>();
                    var tmpFileName = Path.GetFileNameWithoutExtension(videoFile);
                    var fileName = $"{tmpFileName}.mp4";

                    var vals = Utils.SplitString(tmpFileName, "##");
                    string channelKey = NetPortEntity.TYPE_IPPIC + vals[2];
                    if (accessPorts.ContainsKey(channelKey))
                    {
                        // The scene parameter is only sent when that port is found.
                        videoParamms["scene"] = accessPorts[channelKey];
                    }

                    string scene = string.Empty;
                    if (videoFile.ToLower().IndexOf("#1##") > -1)
                    {
                        scene = "进厂";
                    }
                    else if (videoFile.ToLower().IndexOf("#2##") > -1)
                    {
                        scene = "出厂";
                    }

                    // getFileBytes returns null for a missing file; such a file counts neither as
                    // success nor as failure and leaves the flag alone.
                    var videoFileBytes = getFileBytes(videoFile);
                    if (videoFileBytes == null)
                    {//防止文件未生成结束，避免问题发生
                        LogHelper.Trace("视频" + scene + "不存在跳出并不做上传");
                    }
                    else
                    {
                        videoParamms["station_id"] = Options.DordadorStationId;
                        videoParamms["weighingcode"] = SN;
                        videoParamms["file_name"] = fileName;
                        videoParamms["authorizeKey"] = DownloadData.Instance.AuthorizeKey;//赋值授权码
                        var returnMsg = client.UploadVideo(Options.DordadorURL, videoFileBytes, videoParamms, Kedatoken);

                        if (returnMsg.Type == ResultType.Success)
                        {
                            object data = returnMsg.Data;
                            string[] urls = (data != null) ? Json.ToObject<string[]>(data.ToString()) : null;
                            LogHelper.Trace(scene + "视频上传成功" + SN);
                            //更新文件URL字段
                            weight_informationBLL.Instance.Execute($"update weight_information set {surpportZcSql}=0,updatedate=NOW() where serial_number=@serial_number", SN);
                            if (urls != null && urls.Length != 0)
                            {
                                var file = new Sys_UploadEntity();
                                file.Create();
                                file.F_SerialNumber = SN;//单据号
                                file.F_Type = "视频";
                                // The record's picture type is the port ShowName when known,
                                // otherwise the entry or exit scene; only the first returned URL
                                // is stored.
                                file.F_PicType = accessPorts.ContainsKey(channelKey) ? accessPorts[channelKey] : scene;
                                file.F_FilePath = fileName; //本地文件名
                                file.F_DownloadUrl = urls[0];//服务器上路径
                                Sys_UploadBLL.Instance.Save(file);
                            }
                            successCnt++;
                        }
                        else
                        {
                            LogHelper.Trace(scene + "视频上传失败" + SN);
                            LogHelper.Error(returnMsg.Message);
                            weight_informationBLL.Instance.Execute($"update weight_information set {surpportZcSql}=99,updatedate=NOW() where serial_number=@serial_number", SN);
                            failedCnt++;
                        }
                    }
                }

                LogHelper.Trace(string.Format("[{0}] 上传视频数量，OK，[{1}], Failed,[{2}] ", SN, successCnt, failedCnt));
                return successCnt > 0;
            }
            catch (Exception ex)
            {
                // An exception ends the loop and returns false without changing the flag.
                LogHelper.Error(ex.Message);
            }
            return false;
        }

        /// <summary>
        /// 单图片上传V1 Base64方式
        /// </summary>
        /// <returns></returns>
        public bool DordadorUploadImageV1(string SN, string PictruePath, bool useZcState = false)
        {
            // Posts up to 12 "_x4" and 12 "_x3" images as Base64 fields to DordadorImageURL with
            // user name, password and token. The flag ends at 0 when the reply status is "1", 99
            // when the reply has an errorcode table and -1 when no file was found; any other
            // status or an exception returns false and leaves it.
            if (!CheckTokenV1())
            {
                LogHelper.Trace("DordadorUploadImage检查token");
                return false;
            }
            string surpportZcSql = useZcState ? "in_upload_flag" : "upload_flag";
            string sql = "";
            try
            {
                //数据一：获取上传的源数据
                sql = $@"SELECT * FROM {WeightInfoViewName} where serial_number = @serial_number";
                DataTable dt = weight_informationBLL.Instance.GetDataTable(sql, SN);
                if (dt.Rows.Count < 1)
                {
                    LogHelper.Error($"获取系统称重数据为空{SN}");
                    return false;
                }

                var data_status = dt.Rows[0]["data_status"]?.ToString();
                if (Options.DordadorUploadExceptUndone && data_status == WeightStatus.Undone)
                {
                    return false;
                }

                Dictionary<string, object> picDic = new Dictionary<string, object>();
                picDic.Add("station_id_weighingcode", Options.DordadorStationId + "/" + SN + "/");

                // Files starting with SN + "_x4" become plant_file_1, plant_file_2 and so on; only
                // the first 12 returned are used.
                string[] fileName = FileHelper.GetFiles(PictruePath, SN + "_x4*", SearchOption.TopDirectoryOnly);

                int len = fileName.Length > 12 ? 12 : fileName.Length;
                for (int i = 0; i < len; i++)
                {
                    picDic.Add("plant_file_" + (i + 1).ToString(), KDImage.DecodeToBase64(fileName[i]));
                }

                string[] Weightfilename = FileHelper.GetFiles(PictruePath, SN + "_x3*", SearchOption.TopDirectoryOnly);

                len = Weightfilename.Length > 12 ? 12 : Weightfilename.Length;

                for (int i = 0; i < len; i++)
                {
                    picDic.Add("plant_file_scene_" + (i + 1).ToString(), KDImage.DecodeToBase64(Weightfilename[i]));
                }

                // The dictionary starts with station_id_weighingcode, so a count of 1 means no
                // file matched. -1 is outside the 1, 10, 99 filter, so the ticket is not selected
                // again.
                if (picDic.Count <= 1)
                {
                    sql = $@"update weight_information set {surpportZcSql}=-1,updatedate=NOW() WHERE serial_number = @serial_number";
                    weight_informationBLL.Instance.Execute(sql, SN);
                    return false;
                }
                // Taken before authorizeKey is added, it equals the number of images: 3 "_x4"
                // files and 2 "_x3" files give 6 - 1 = 5.
                int imgUploadCountIndex = picDic.Count - 1;
                picDic["authorizeKey"] = DownloadData.Instance.AuthorizeKey;//赋值授权码
                var client = new JalleLix.JalleLix();
                var a = new[] { Options.DordadorUserName, Options.DordadorPassword, Kedatoken };
                LogHelper.Download(string.Format("告警图片上传[{0},{1}]", SN, imgUploadCountIndex));
                DataSet returnMsg = client.UploadImageV1(Options.DordadorImageURL, picDic, a);
                // An errorcode table is logged from the first three cells of its first row before
                // the flag is set to 99.
                if (returnMsg.Tables.Contains("errorcode"))
                {
                    LogHelper.Error(returnMsg.Tables["errorcode"].Rows[0][0].ToString() + returnMsg.Tables["errorcode"].Rows[0][1].ToString() + returnMsg.Tables["errorcode"].Rows[0][2].ToString());
                    sql = $@"update weight_information set {surpportZcSql}=99,updatedate=NOW() WHERE serial_number = @serial_number";
                    weight_informationBLL.Instance.Execute(sql, SN);
                    return false;
                }
                // Otherwise status is read from the first row of the first table; only "1" counts
                // as success.
                if (returnMsg.Tables[0].Rows[0]["status"].ToString() == "1")
                {
                    LogHelper.Download("告警图片上传成功[" + SN + "]" + Options.DordadorImageURL);
                    sql = $@"update weight_information set {surpportZcSql}=0,updatedate=NOW() WHERE serial_number = @serial_number";
                    weight_informationBLL.Instance.Execute(sql, SN);
                    return true;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("[{0}]上传图片异常", SN, ex);
            }
            return false;
        }

        /// <summary>
        /// 视频上传
        /// </summary>
        /// <returns></returns>
        public bool DordadorUpLoadVideoV1(string SN, string videoPath, bool useZcState = false)
        {
            // Uploads entry and exit videos with one UploadVideoV1 request each. After the loop
            // the flag becomes 0 only if every found file succeeded, otherwise 99; no file at all
            // gives -1 once the delay has passed. Returns true if any file succeeded.
            if (!CheckTokenV1())
            {
                LogHelper.Trace($"DordadorUpLoadVideo检查token");
                return false;
            }

            LogHelper.Trace(SN + "上传视频到" + videoPath);

            string sql = "";
            string surpportZcSql = useZcState ? "in_upload_flag" : "upload_flag";
            var client = new JalleLix.JalleLix();
            try
            {
                //获取上传的源数据
                sql = $@"SELECT * FROM {WeightInfoViewName} WHERE serial_number = @serial_number";

                DataTable dt = weight_informationBLL.Instance.GetDataTable(sql, SN);
                if (dt.Rows.Count < 1)
                {
                    LogHelper.Error($"获取系统称重数据为空{SN}");
                    return false;
                }

                // The delay uses the view's updatedate; an unparseable value gives MinValue, so
                // the delay never applies.
                DateTime.TryParse(dt.Rows[0]["updatedate"].ToString(), out var updatetime);
                if (Options.IsUploadVideoDelay && updatetime.AddMinutes(Options.UploadVideoDelayMinutes) > DateTime.Now)
                {
                    LogHelper.Trace(string.Format("[{0}]延期[{1}]分钟处理(判断间隔更新时间[{2}]距当前时间[{3}]少)", SN, Options.UploadVideoDelayMinutes, updatetime.ToString("yyyy-MM-dd HH:mm:ss"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                    return false;
                }

                int successimgIndex = 0;
                int falseimgIndex = 0;

                string[] videoFiless = FileHelper.GetFiles(videoPath, SN + "*", System.IO.SearchOption.TopDirectoryOnly);
                if (videoFiless == null || videoFiless.Length == 0)
                {
                    LogHelper.Trace(SN + "未找到视频文件！" + videoPath);

                    if (Options.IsUploadVideoDelay && updatetime.AddMinutes(Options.UploadVideoDelayMinutes) > DateTime.Now)
                    {
                        LogHelper.Trace(SN + "待检索视频,延期处理(判断间隔更新时间[" + updatetime.ToString("yyyy-MM-dd HH:mm:ss") + "]距当前时间[" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "]少)");
                    }
                    else
                    {
                        LogHelper.Trace(SN + "待检索视频无延时处理（优先更新磅单标记）");
                        sql = $@"update weight_information set {surpportZcSql}=-1,updatedate=NOW() WHERE serial_number = @serial_number";
                        weight_informationBLL.Instance.Execute(sql, SN);
                    }
                    return false;
                }

                LogHelper.Trace(string.Format("{0}视频数量：{1}", SN, videoFiless.Length));

                foreach (string localVideoFile in videoFiless)
                {
                    //进厂视频
                    if (localVideoFile.ToLower().IndexOf("#1#") > -1 || localVideoFile.ToLower().IndexOf("#1##") > -1)
                    {
                        // Entry files are those whose lowercased full path, directory included,
                        // contains "#1#"; a missing file is skipped without counting either way.
                        var videoFileBytes = getFileBytes(localVideoFile);
                        if (videoFileBytes == null)
                        {
                            LogHelper.Trace("进厂视频文件不存在，不做上传");
                            continue;
                        }
                        string tmpFileName = Path.GetFileNameWithoutExtension(localVideoFile);
                        string fileName = tmpFileName + ".mp4";
                        Dictionary<string, string> videoParamms = new Dictionary<string, string>();
                        videoParamms["station_id"] = Options.DordadorStationId;
                        videoParamms["weighingcode"] = SN;
                        videoParamms["file_name"] = fileName;
                        var a = new[] { Options.DordadorUserName, Options.DordadorPassword, Kedatoken };
                        DataSet returnMsg = client.UploadVideoV1(Options.DordadorURL, videoFileBytes, videoParamms, a);
                        // An errorcode reply sets 99 at once and counts a failure; the update
                        // after the loop writes the flag again in any case.
                        if (returnMsg.Tables.Contains("errorcode"))
                        {
                            LogHelper.Trace("进厂视频上传失败");
                            LogHelper.Error(returnMsg.Tables["errorcode"].Rows[0][0].ToString() + returnMsg.Tables["errorcode"].Rows[0][1].ToString() + returnMsg.Tables["errorcode"].Rows[0][2].ToString());
                            sql = $@"update weight_information set {surpportZcSql}=99,updatedate=NOW() WHERE serial_number = @serial_number";
                            weight_informationBLL.Instance.Execute(sql, SN);
                            falseimgIndex++;
                            continue;
                        }
                        // A status other than "1" is only logged: it counts neither way, but it
                        // keeps the success total below the file count.
                        string video_status = returnMsg.Tables[0].Rows[0]["status"].ToString();
                        if (video_status == "1")
                        {
                            LogHelper.Trace("进厂视频上传成功" + SN);
                            successimgIndex++;
                            continue;
                        }
                        LogHelper.Trace("[" + SN + "]进厂视频[" + tmpFileName + "]上传返回状态" + video_status);
                        continue;
                    }
                    //出厂视频
                    if (localVideoFile.ToLower().IndexOf("#2#") > -1 || localVideoFile.ToLower().IndexOf("#2##") > -1)
                    {
                        // Exit files are those whose lowercased full path contains "#2#"; they are
                        // handled like entry files, and a status other than "1" also logs the
                        // reply's message column.
                        LogHelper.Trace("开始上传出厂视频");
                        var videoFileBytes = getFileBytes(localVideoFile);
                        if (videoFileBytes == null)
                        {
                            LogHelper.Trace("出厂视频文件不存在，不做上传");
                            continue;
                        }
                        string fileName = Path.GetFileNameWithoutExtension(localVideoFile) + ".mp4";
                        Dictionary<string, string> videoParamms1 = new Dictionary<string, string>();
                        videoParamms1["station_id"] = Options.DordadorStationId;
                        videoParamms1["weighingcode"] = SN;
                        videoParamms1["file_name"] = fileName;
                        videoParamms1["authorizeKey"] = DownloadData.Instance.AuthorizeKey;//赋值授权码
                        var a = new[] { Options.DordadorUserName, Options.DordadorPassword, Kedatoken };
                        DataSet returnMsg = client.UploadVideoV1(Options.DordadorURL, videoFileBytes, videoParamms1, a);
                        if (returnMsg.Tables.Contains("errorcode"))
                        {
                            LogHelper.Trace("出厂视频上传失败");
                            LogHelper.Error(returnMsg.Tables["errorcode"].Rows[0][0].ToString() + returnMsg.Tables["errorcode"].Rows[0][1].ToString() + returnMsg.Tables["errorcode"].Rows[0][2].ToString());
                            sql = $@"update weight_information set {surpportZcSql}=99,updatedate=NOW() WHERE serial_number = @serial_number";
                            weight_informationBLL.Instance.Execute(sql, SN);
                            falseimgIndex++;
                            continue;
                        }
                        string video_status = returnMsg.Tables[0].Rows[0]["status"].ToString();
                        if (video_status == "1")
                        {
                            LogHelper.Trace("出厂视频上传成功" + SN);
                            successimgIndex++;
                            continue;
                        }
                        string message = returnMsg.Tables[0].Rows[0]["message"].ToString();
                        LogHelper.Trace(string.Format("[{0}]出厂视频上传失败,状态[{1}],信息[{2}]", SN, video_status, message));
                    }
                }
                // Every found file counts toward the total, including files tagged neither entry
                // nor exit. For example 3 files where the 2 tagged uploads succeed and 1 is
                // untagged give 2 of 3, so the flag becomes 99.
                if (successimgIndex == videoFiless.Length)
                {
                    LogHelper.Trace(string.Format("[{0}]视频全部上传成功[{1}/{2}],更新{3}=0", SN, successimgIndex, videoFiless.Length, surpportZcSql));
                    sql = $@"update weight_information set {surpportZcSql}=0,updatedate=NOW() WHERE serial_number = @serial_number";
                }
                else
                {
                    LogHelper.Trace(string.Format("[{0}]视频未全部上传成功[{1}/{2}],更新{3}=99", SN, successimgIndex, videoFiless.Length, surpportZcSql));
                    sql = $@"update weight_information set {surpportZcSql}=99,updatedate=NOW() WHERE serial_number = @serial_number";
                }
                weight_informationBLL.Instance.Execute(sql, SN);
                LogHelper.Trace(string.Format("[{0}] 上传视频数量，OK，[{1}], Failed,[{2}] ", SN, successimgIndex, falseimgIndex));
                return successimgIndex > 0;
            }
            catch (Exception ex)
            {
                LogHelper.Trace(SN + "上传视频出错");
                LogHelper.Error(ex.Message);
            }
            return false;
        }
        /// <summary>
        /// 获取文件数据
        /// </summary>
        /// <param name="filenBame"></param>
        /// <returns></returns>
        private byte[] getFileBytes(string filenBame)
        {
            // Returns null for a path that does not exist; the video uploads skip such files.
            if (!System.IO.File.Exists(filenBame))
            {
                return null;
            }
            // Reads the whole file with a single Read call into a buffer of the stream's length;
            // Convert.ToInt32 throws OverflowException for a file larger than int.MaxValue bytes.
            FileStream pFileStream = new FileInfo(filenBame).OpenRead();
            byte[] r = new byte[pFileStream.Length];
            pFileStream.Read(r, 0, Convert.ToInt32(pFileStream.Length));
            return r;
        }

        #endregion

        #region      queue队列
        /// <summary>
        /// 验证进场
        /// </summary>
        public void Queue_Add()
        {
            try
            {
                CheckTokenV2();//检查TOKEN有效性，失效则重新获取
                string verificationUrl = Options.DordadorURL.TrimEnd('/') + "/station_queue/settle_add";
                Dictionary<string, object> requestHeader = new Dictionary<string, object>();
                requestHeader.Add("Token", TOKENV2);
                // Sends each car plan with complete_status 1 whose memo11 is not "0". A code 200
                // reply sets memo11 to "0", which drops the plan from later calls; any other code
                // sets "1", which keeps it. An empty reply leaves memo11 as it was.
                var entList = car_planBLL.Instance.GetList(t => t.complete_status == 1 && t.memo11 != "0");
                foreach (var ent in entList)
                {
                    var param = Json.ToJson(new { stationid = ent.stationid, car_number = ent.car_number, variety = ent.variety }, "yyyy-MM-dd HH:mm:ss");
                    // The Token header carries TOKENV2, read once before the loop.
                    string res = global::Weighing.Comm.HttpHelper.Post(verificationUrl, param, requestHeader);
                    LogHelper.Debug("Queue_Add:过磅队列进场验证结果：{0}", res);
                    if (!res.IsEmpty())
                    {
                        if (Json.ToObject<DyResult>(res).code == 200)
                        {
                            ent.memo11 = "0";
                            car_planBLL.Instance.Save(ent, ent.KeyId);
                        }
                        else
                        {
                            ent.memo11 = "1";
                            car_planBLL.Instance.Save(ent, ent.KeyId);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // An exception, such as a reply that cannot be parsed, ends the loop; the
                // remaining plans wait for the next call.
                LogHelper.Error("进场过磅进场验证异常：", e);
            }
        }

        /// <summary>
        /// 取消队列
        /// </summary>
        public void Queue_Cancel()
        {
            try
            {
                CheckTokenV2();//检查TOKEN有效性，失效则重新获取
                string verificationUrl = Options.DordadorURL.TrimEnd('/') + "/station_queue/settle_cancel";
                Dictionary<string, object> requestHeader = new Dictionary<string, object>();
                requestHeader.Add("Token", TOKENV2);
                // Same pattern as Queue_Add, keyed on memo12 for plans with is_used 1; the body
                // carries only the plan id as ExternalKey.
                var entList = car_planBLL.Instance.GetList(t => t.is_used == 1 && t.memo12 != "0");

                foreach (var ent in entList)
                {
                    var param = Json.ToJson(new { ExternalKey = ent.id }, "yyyy-MM-dd HH:mm:ss");
                    string res = global::Weighing.Comm.HttpHelper.Post(verificationUrl, param, requestHeader);
                    LogHelper.Debug("Queue_Cancel:过磅队列取消结果：{0}", res);
                    if (!res.IsEmpty())
                    {
                        if (Json.ToObject<DyResult>(res).code == 200)
                        {
                            ent.memo12 = "0";
                            car_planBLL.Instance.Save(ent, ent.KeyId);
                        }
                        else
                        {
                            ent.memo12 = "1";
                            car_planBLL.Instance.Save(ent, ent.KeyId);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.Error("过磅队列取消异常：", e);
            }
        }

        /// <summary>
        /// Reads TokenV2.Code on each access; Queue_Add and Queue_Cancel send it in the Token
        /// header.
        /// </summary>
        public string TOKENV2 { get { return TokenV2.Code; } }
        #endregion

        #region   财务数据信息
        /// <summary>
        /// 过磅员解款数据
        /// </summary>
        public void consignee_settle()
        {
            try
            {
                if (!CheckTokenV1())
                {
                    LogHelper.Trace("consignee_settle检查token");
                    return;
                }
                string url;
                string stationId = Options.DordadorStationId;
                string authorizeKey = DownloadData.Instance.AuthorizeKey;
                // Pending balance rows have upload_flag 0 and are sent oldest timestamp first; a
                // row becomes 1 only after a reply with code 0, and it is found again by its
                // timestamp.
                var entList = BalanceBLL.Instance.GetList(t => t.upload_flag == 0).OrderBy(t => t.timestamp).ToList();
                foreach (var ent in entList)
                {
                    string datetime = ent.balance_time.ToString("yyyy-MM-dd HH:mm:ss");
                    // A GET request with station, balance time and authorize key in the query
                    // string and the V1 token in a Token header.
                    url = Options.DordadorURL.TrimEnd('/') + bizBalanceUrl + $"?stationId={stationId}&time={datetime}&authorizeKey={authorizeKey}";
                    LogHelper.Customize($"consignee_settle:过磅员日结数据上传请求=>{url}");
                    Dictionary<string, object> requestHeader = new Dictionary<string, object>();
                    requestHeader.Add("Token", Kedatoken);
                    string result = global::Weighing.Comm.HttpHelper.HttpGet(url, requestHeader);
                    LogHelper.Customize($"consignee_settle:过磅员日结数据上传结果=>{result}");
                    if (!result.IsEmpty())
                    {
                        ReturnMsg res = Json.ToObject<ReturnMsg>(result);
                        if (res != null)
                        {
                            if (res.code == 0)
                            {
                                BalanceBLL.Instance.Execute("update t_info_balance set upload_flag=1,update_time=@update_time where timestamp=@timestamp", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), ent.timestamp);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // An exception stops the remaining rows, which keep upload_flag 0 for the next
                // call.
                LogHelper.Error("过磅员解款数据异常：", e);
            }
        }

        /// <summary>
        /// 比对本地与云平台的称重单数据，不一致或缺失的重新上传
        /// </summary>
        /// <param name="startTime">yyyy-MM-dd HH:mm:ss</param>
        /// <param name="endTime">yyyy-MM-dd HH:mm:ss</param>
        public void FindWeighing(string startTime, string endTime)
        {
            try
            {
                if (!CheckTokenV1())
                {
                    LogHelper.Trace("FindWeighing检查token");
                    return;
                }
                // Loads local tickets for the range, then one platform list for the station; the
                // time parameter joins start and end with "-".
                var localWeighings = weight_informationBLL.Instance.GetWeighingList(startTime, endTime);
                string url = Options.DordadorURL.TrimEnd('/') + bizConsigneeUrl + $"/list?stationId={Options.DordadorStationId}&time={startTime}-{endTime}";
                LogHelper.Customize($"称重单收货单位计件数据[{url}]");
                Dictionary<string, object> requestHeader = new Dictionary<string, object>();
                requestHeader.Add("Token", Kedatoken);
                string result = global::Weighing.Comm.HttpHelper.HttpGet(url, requestHeader);
                if (!result.IsEmpty())
                {
                    var res = Json.ToObject<WeightResult>(result);
                    // Only a code 0 reply with data is compared; anything else ends without
                    // uploads.
                    if (res.code == 0 && res.data != null)
                    {
                        LogHelper.Debug($"称重单收货单位计件数据本地/异地：长度[{localWeighings.Count}]/[{res.data.list.Count }]");
                        //以异地数据为准，补充比对更新本地
                        foreach (var item in localWeighings)
                        {
                            // Tickets are matched by serial number; a local ticket missing from
                            // the platform list is uploaded as new.
                            WeightInfo info = res.data.list.FirstOrDefault(t => t.serialNumber == item.serial_number);
                            if (info != null)
                            {
                                // The platform's status text is mapped back through hou; unknown
                                // text gives "", and a null local status also counts as "", so
                                // both sides being empty compare equal.
                                var dic_zt_temp = hou(info.dataStatus) ?? string.Empty;
                                // The nested ifs act as one AND: status, money, consignee, variety
                                // and price must all match, money and price after ToDecimal, for
                                // the ticket to be skipped.
                                if (dic_zt_temp == (item.data_status ?? string.Empty))
                                    if (info.money.ToDecimal() == item.money.ToDecimal())
                                        if ((info.consignee ?? string.Empty) == (item.consignee ?? string.Empty))
                                            if ((info.variety ?? string.Empty) == (item.variety ?? string.Empty))
                                                if ((info.price.ToDecimal() == item.price.ToDecimal()))
                                                    continue;

                                // Old and new values are logged side by side before the ticket is
                                // sent again.
                                var oldwb = new { data_status = item.data_status, money = item.money, consignee = item.consignee, variety = item.variety, price = item.price };
                                var newwb = new { data_status = dic_zt_temp, money = info.money, consignee = info.consignee, variety = info.variety, price = info.price };
                                LogHelper.Debug("称重单收货单位计件数据费[" + item.serial_number + "]" + Json.ToJson(oldwb, "yyyy-MM-dd HH:mm:ss") + "=》" + Json.ToJson(newwb, "yyyy-MM-dd HH:mm:ss"));
                                // Called without useZcState, so DordadorUploadData reads and
                                // writes upload_flag.
                                Instance.DordadorUploadData(item.serial_number);
                            }
                            else
                            {
                                LogHelper.Debug("称重单收货单位计件数据新增[" + item.serial_number + "]");
                                Instance.DordadorUploadData(item.serial_number);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception aborts the remaining comparisons.
                LogHelper.Error("称重单收货单位计件数据异常：", e);
            }
        }



        /// <summary>
        /// 收货单位赊账本地数据对比获取异地数据并更新本地
        /// </summary>
        /// <param name="startTime">yyyy-MM-dd HH:mm:ss</param>
        /// <param name="endTime">yyyy-MM-dd HH:mm:ss</param>
        public void CheckDeduction(string startTime, string endTime)
        {
            try
            {
                if (!CheckTokenV1())
                {
                    LogHelper.Trace("CheckDeduction检查token");
                    return;
                }
                string url = Options.DordadorURL.TrimEnd('/') + RechangeBizConsigneeUrl + $"/list?stationId={Options.DordadorStationId}&time={startTime}-{endTime}";
                var rechangeInfoHisBLL = RechangeInfoHisBLL.Instance;
                // Local balances exclude the customer named "其他"; platform entries without a local
                // match are ignored.
                var dbEnts = rechangeInfoHisBLL.GetList(t => t.CustName != "其他");
                LogHelper.Customize($"收货单位赊账返回请求=》{url}");
                Dictionary<string, object> requestHeader = new Dictionary<string, object>();
                requestHeader.Add("Token", Kedatoken);
                string result = global::Weighing.Comm.HttpHelper.HttpGet(url, requestHeader);
                LogHelper.Customize($"收货单位赊账返回结果=》{result}");
                if (!result.IsEmpty())
                {
                    var res = Json.ToObject<ConsigneeResult>(result);
                    if (res.code == 0 && res.data != null)
                    {
                        foreach (var consigneeTotal in res.data.list)
                        {
                            // A match needs both the number (the platform id as text) and the name
                            // to be equal.
                            var dbEnt = dbEnts.FirstOrDefault(t => t.CustNumber == consigneeTotal.id.ToString() && t.CustName == consigneeTotal.consignee);
                            if (dbEnt != null)
                            {
                                // Any nonzero difference between local CurrentAmount and platform
                                // balance triggers a detail pass for that customer.
                                if (dbEnt.CurrentAmount - consigneeTotal.balance != 0)
                                {
                                    LogHelper.Debug(string.Format("收货单位赊账返回本地[{0}]{1}当前余额{2}异常，进行获取校正", dbEnt.CustName, dbEnt.CurrentAmount, consigneeTotal.balance));
                                    LogHelper.Debug("赊账明细获取【开始】[" + dbEnt.CustName + "]");
                                    // Empty start and end make the time parameter of the detail
                                    // request just "-".
                                    GetDeductionDetails(dbEnt.CustNumber, string.Empty, string.Empty);//同时会增加未同步账目
                                    LogHelper.Debug("赊账明细获取【结束】[" + dbEnt.CustName + "]");
                                }
                                else
                                {
                                    LogHelper.Debug(dbEnt.CustName + "收货单位赊账对照正常！");
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.Error("称重单收货单位计件数据异常：", e);
            }
        }

        /// <summary>
        /// 收货单位赊账—明细，与云平台不一致的本地记录删除后由同步重记
        /// </summary>
        /// <param name="startTime">yyyy-MM-dd HH:mm:ss</param>
        /// <param name="endTime">yyyy-MM-dd HH:mm:ss</param>
        public void GetDeductionDetails(string consigneeId, string startTime, string endTime)
        {
            try
            {
                if (!CheckTokenV1())
                {
                    LogHelper.Trace("GetDeductionDetails检查token");
                    return;
                }
                string url = Options.DordadorURL.TrimEnd('/') + RechangeBizConsigneeUrl + $"/detailList?id={consigneeId}&stationId={Options.DordadorStationId}&time={startTime}-{endTime}";
                var t_ConsigneeDeductionRecordBLL = T_ConsigneeDeductionRecordBLL.Instance;
                // Loads every local record for this customer before the request, whatever the time
                // range.
                var localHisRecords = t_ConsigneeDeductionRecordBLL.GetList(t => t.CustNumber == consigneeId);
                LogHelper.Customize($"收货单位赊账明细返回请求=》{url}");
                Dictionary<string, object> requestHeader = new Dictionary<string, object>();
                requestHeader.Add("Token", Kedatoken);
                string result = global::Weighing.Comm.HttpHelper.HttpGet(url, requestHeader);
                LogHelper.Customize($"收货单位赊账明细返回结果=》{result}");
                if (!result.IsEmpty())
                {
                    var res = Json.ToObject<ConsigneeResult>(result);
                    if (res.code == 0)
                    {
                        // Takes the first list entry; an empty list throws and ends in the catch
                        // with nothing deleted.
                        var total = res.data.list[0];//应只有一条数据
                        foreach (var hisLocalEnt in localHisRecords)
                        {
                            // Local records are matched to platform deductions by F_HisId against
                            // serialNumber.
                            DeductionModel deduction = total.deductionList.FirstOrDefault(t => t.serialNumber == hisLocalEnt.F_HisId);
                            if (deduction != null)
                            {
                                // A different amount deletes every local row with that F_HisId.
                                if (hisLocalEnt.ChangeAmount != deduction.income)
                                {
                                    LogHelper.Debug(string.Format("找到赊账[{0}]/[{1}]{2}与异地{3}不一致=》删除本地、以让sync同步重记", hisLocalEnt.CustName, hisLocalEnt.SerialNumber, hisLocalEnt.ChangeAmount, deduction.income));
                                    T_ConsigneeDeductionRecordBLL.Instance.Execute("delete from t_ConsigneeDeductionRecord where F_HisId=@F_HisId", hisLocalEnt.F_HisId);
                                }
                            }
                            else
                            {
                                // A record absent from the platform is deleted only if its
                                // CurrentAmount is nonzero; zero-amount records are kept.
                                if (hisLocalEnt.CurrentAmount != 0)
                                {
                                    LogHelper.Debug("找到的赊账，云平台显示为[0]=》删除本地、以让sync同步重记" + Json.ToJson(hisLocalEnt, "yyyy-MM-dd HH:mm:ss"));

                                    T_ConsigneeDeductionRecordBLL.Instance.Execute("delete from t_ConsigneeDeductionRecord where F_HisId=@F_HisId", hisLocalEnt.F_HisId);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.Error("称重单收货单位计件数据异常：", e);
            }
        }

        /// <summary>
        /// This is the reverse of the status text mapping in DordadorUploadData. Unknown text
        /// returns an empty string.
        /// </summary>
        private string hou(string val)
        {
            // FindWeighing uses this to turn the platform's dataStatus back into the local code
            // before comparing.
            string num = string.Empty;
            switch (val)
            {
                case "二次未完成":
                    num = WeightStatus.SecondUnfinished;
                    break;
                case "暂存":
                    num = WeightStatus.SaveTemp;
                    break;
                case "未完成":
                    num = WeightStatus.Undone;
                    break;
                case "修改":
                    num = WeightStatus.Update;
                    break;
                case "完成":
                    num = WeightStatus.Completed;
                    break;
                case "倒磅":
                    num = WeightStatus.DB;
                    break;
                default:
                    break;
            }
            return num;
        }

        /// <summary>
        /// 车辆信息补充数据
        /// </summary>
        public bool SendToContacts(string stationId, string type, string values)
        {
            try
            {
                if (!CheckTokenV1())
                {
                    LogHelper.Trace("SendToContacts检查token");
                    return false;
                }
                // Posts type and value to sendToContactsUrl with TokenV1.Code; the station sent is
                // Options.DordadorStationId.
                string url = Options.DordadorURL.TrimEnd('/') + sendToContactsUrl;
                Dictionary<string, object> paramms = new Dictionary<string, object>();
                paramms["station_id"] = Options.DordadorStationId;
                paramms["type"] = type;
                paramms["value"] = values;
                string res = global::Weighing.Comm.HttpHelper.Post(url, TokenV1.Code, paramms, false, false);
                LogHelper.Trace("SendToContacts 请求返回" + res);
                // True only for a reply whose code is 0; an empty reply, a reply that parses to
                // null or any other code gives false.
                if (!res.IsEmpty())
                {
                    var ret = Json.ToObject<ReturnMsg>(res);
                    if (ret != null)
                    {
                        if (ret.code == 0)
                        {
                            LogHelper.Trace($"SendToContacts [{type}/{Options.DordadorStationId}/{values}]返回成功");
                            return true;
                        }
                        else
                        {
                            LogHelper.Trace($"SendToContacts [{type}/{Options.DordadorStationId}/{values}]返回失败");
                            return false;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.Error($"SendToContacts异常[{e.Message}]");
                return false;
            }
            return false;
        }

        #endregion

    }
}
