/*
 * Matches a vehicle to a car plan before weighing and pushes local weight records into the
 * third-party DISTRIBUTION_SHIP_INFO table. BeforeWeighing copies fields of the first matching
 * plan row into the inherited OrderInfo. ReUpload runs UploadPending, which may first call
 * ResetErrorZcUploadState, then fetches a batch of serial numbers and passes each one to
 * UploadWeight. UploadWeight loads the local record, maps it into a CaldaTiaWeight, inserts or
 * updates the remote row keyed by WEIGHBRIDGE_ID, and then records state 1 or 2 through
 * SetZcUploadState. The ObvalinCanEditData option, also edited by the options form through the
 * shared Instance, decides whether existing remote rows are overwritten.
 */
using System;
using System.Linq;
using Weighing;
using System.Data;
using Weighing.Entity;
using System.Linq.Expressions;

namespace Customize.DalnoTia
{
    /// <summary>
    ///  C# 双锁检查模式的单例模式(Double-Check Singletons)
    /// </summary>
    [CustomizeKey("45FDD38A-A35E-4A62-9467-86EA9A5C04B4", "mivavo")]
    public class DalnoTia : Customizer
    {
        /// <summary>
        /// 设置实列只有一个对象
        /// </summary>
        private static DalnoTia instance;

        /// <summary>
        /// The constructor is public, so other objects besides Instance can exist; only the
        /// singleton is shared with the options form.
        /// </summary>
        public DalnoTia()
        {
            this.ReuploadEnable = true;
        }

        static readonly object syncRoot = new object();
        static bool initialized = false;

        /// <summary>
        /// 获取实例（单例模式）
        /// </summary>
        public static DalnoTia Instance
        {
            get
            {
                // The outer check skips the lock once the object exists, and the inner check stops
                // a thread that waited on syncRoot from creating a second object after another
                // thread already did.
                if (instance == null)
                {

                    lock (syncRoot)
                    {//加锁，确保现在对象为null,不然一个线程进来加锁内存一直进行创建对象，就会造成了加锁就没有意义了，一定要注意
                        if (instance == null)
                        {
                            instance = new DalnoTia();
                        }
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// Shared by UploadPending, ResetErrorUploadState and UploadWeight to read local weight
        /// records and reset their upload state.
        /// </summary>
        private readonly Weighing.BLL.weight_informationBLL weightInformationBll = Weighing.BLL.weight_informationBLL.Instance;

        /// <summary>
        /// Backing field for ObvalinCanEditData: when true, UploadWeight overwrites a remote row
        /// whose WEIGHBRIDGE_ID already exists; when false, it leaves that row and the local upload
        /// state untouched.
        /// </summary>
        private bool canEditData;
        /// <summary>
        /// 是否可以编辑数据
        /// </summary>
        [Option("ObvalinCanEditData")]
        public bool ObvalinCanEditData
        {
            get { return canEditData; }
            set { canEditData = value; }
        }

        private bool enable;
        /// <summary>
        /// 是否启用
        /// </summary>
        [Option("ObvalinEnable")]
        public bool ObvalinEnable
        {
            get { return enable; }
            set { enable = value; }
        }

        /// <summary>
        /// 重新上传数据
        /// </summary>
        public override void ReUpload()
        {
            this.UploadPending();
        }


        /// <summary>
        /// 过磅前调用，根据车牌号匹配计划
        /// </summary>
        public override CustomizeResponse BeforeWeighing(WeighEventArgs e)
        {
            // Cancel stays false on every path, so a missing plan only logs and never blocks the
            // weighing.
            CustomizeResponse response = new CustomizeResponse { Cancel = false };

            string carNumber = e.CarNumber;

            DataTable dt = Weighing.BLL.car_planBLL.Instance.MathPlanCarNo(carNumber, out int count, false);

            // A null table makes the lifted comparison null, which counts as false, so null and
            // empty results both take the logging branch.
            if (dt?.Rows.Count > 0)
            {
                LogHelper.Customize("查询到的车辆数据：" + Json.ToJson(dt, "yyyy-MM-dd HH:mm:ss"));

                // Only the first row is used even when several plans match. Each value goes under
                // a key equal to its column name, and a DBNull cell becomes an empty string
                // through ToString.
                this.OrderInfo["plan_primarykey"] = dt.Rows[0]["plan_primarykey"].ToString();
                this.OrderInfo["product_brand"] = dt.Rows[0]["product_brand"].ToString();
                this.OrderInfo["loader_name"] = dt.Rows[0]["loader_name"].ToString();
                this.OrderInfo["driver"] = dt.Rows[0]["driver"].ToString();
                this.OrderInfo["sampling_results"] = dt.Rows[0]["sampling_results"].ToString();
                this.OrderInfo["sampling_personnel"] = dt.Rows[0]["sampling_personnel"].ToString();
                this.OrderInfo["cargo_owner"] = dt.Rows[0]["cargo_owner"].ToString();
                this.OrderInfo["loading_unit"] = dt.Rows[0]["loading_unit"].ToString();
                this.OrderInfo["plan_create_person"] = dt.Rows[0]["plan_create_person"].ToString();
                this.OrderInfo["plan_starttime"] = dt.Rows[0]["plan_starttime"].ToString();
                this.OrderInfo["plan_endtime"] = dt.Rows[0]["plan_endtime"].ToString();
                this.OrderInfo["product_name"] = dt.Rows[0]["product_name"].ToString();
                this.OrderInfo["sampling_people"] = dt.Rows[0]["sampling_people"].ToString();
                this.OrderInfo["cargo_number"] = dt.Rows[0]["cargo_number"].ToString();
                this.OrderInfo["car_number"] = dt.Rows[0]["car_number"].ToString();

                this.OrderInfo["memo17"] = dt.Rows[0]["memo17"].ToString();
                this.OrderInfo["memo16"] = dt.Rows[0]["memo16"].ToString();
                this.OrderInfo["memo15"] = dt.Rows[0]["memo15"].ToString();
                this.OrderInfo["memo28"] = dt.Rows[0]["memo28"].ToString();
                return response;
            }
            else
            {
                LogHelper.Customize("没有查询到车辆数据：" + carNumber);
            }
            return response;
        }

        #region 数据接口

        /// <summary>
        /// Handles one batch from GetZcUploadHasCarPlan(100, true); a null or empty batch logs and
        /// returns. The outer catch covers the reset and the fetch, so errors there are logged
        /// rather than propagated to ReUpload.
        /// </summary>
        private void UploadPending()
        {
            try
            {
                this.ResetErrorUploadState();

                var trueState = weightInformationBll.GetZcUploadHasCarPlan(100, true);
                if (trueState == null || trueState.Count() <= 0)
                {
                    LogHelper.Customize("未获取到需要上传数据");
                    return;
                }
                // Records are uploaded one at a time. Each record has its own catch, so one
                // exception marks only that record as failed and the rest still upload.
                foreach (var state in trueState)
                {
                    try
                    {
                        this.UploadWeight(state);
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error(state + "：上传数据 异常：" + ex.Message);
                        // A record that throws gets state 2, the same state UploadWeight sets when
                        // Execute returns no positive result.
                        this.SetZcUploadState(state, 2);
                    }
                }

            }
            catch (Exception ex)
            {
                LogHelper.Error("从NSH上传数据 异常：" + ex.Message);
            }
        }

        /// <summary>
        /// 更改数据上传状态
        /// </summary>
        private void ResetErrorUploadState()
        {
            // The reset runs only when more than ten minutes have passed since LastReUploadTime:
            // 11 minutes runs it, while 5 or exactly 10 minutes skip it.
            if (DateTime.Now > LastReUploadTime.AddMinutes(10))
            {
                int ret = weightInformationBll.ResetErrorZcUploadState();
                LogHelper.Customize(string.Format("更改上传状态 结束，数量:{0}", ret));
            }
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, e.g. A'B
        /// becomes A''B. Null stays null, which string.Format then writes as an empty string.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value?.Replace("'", "''");
        }

        private void UploadWeight(string serialNumber)
        {
            {
                LogHelper.Debug("查询 id：" + serialNumber);
                weight_informationEntity data = weightInformationBll.Get(d => d.serial_number == serialNumber);
                var weighing = new CaldaTiaWeight();
                // When no record has this serial number, the method logs and returns without
                // calling SetZcUploadState.
                if (data != null)
                {
                    // Only records whose data_status equals "true", ignoring case, are uploaded;
                    // others return early and keep their upload state.
                    if (data.data_status.ToLower() != "true")
                    {
                        LogHelper.Debug(serialNumber + "状态不对，忽略此重量。" + data.data_status);
                        return;
                    }
                    LogHelper.Debug(serialNumber + "状态正确，可以上传。" + data.data_status);
                    weighing.WEIGHBRIDGE_MACHINE = data.tare_pound_number;
                    DateTime tm;
                    // If weighing_time cannot be parsed, TryParse leaves tm at DateTime.MinValue,
                    // and that value is sent as TRANSACTION_DATE.
                    DateTime.TryParse(data.weighing_time, out tm);
                    weighing.TRANSACTION_DATE = tm;
                    weighing.LICENSE_PLATE = data.car_number;
                    weighing.ITEM_NUMBER = data.variety;
                    weighing.SHELVES_NAME = data.memo3;
                    // Null weights become 0, so a record with no gross weight still uploads with
                    // CROSS_WEIGHT 0.
                    weighing.TARE = data.tare_weight ?? 0;
                    weighing.CROSS_WEIGHT = data.gross_weight ?? 0;
                    weighing.NET_WT_WEIGHT = data.net_weight ?? 0;
                    weighing.TRANSACTION_ID = 0;
                    // When memo14.IsEmpty() is true, the fixed code "1051" is sent; otherwise
                    // memo14 is sent as is.
                    weighing.ORGANIZATION_CODE = data.memo14.IsEmpty() ? "1051" : data.memo14;
                    weighing.WEIGHBRIDGE_ID = data.serial_number;
                }
                else
                {
                    LogHelper.Debug(serialNumber + "此数据已上传到NSH，忽略此重量。");
                    return;
                }

                int ret = 0;
                // Existence is checked only by WEIGHBRIDGE_ID, which carries the local
                // serial_number; any count above zero leads to the update path.
                if (Weighing.BLL.ThirdPartyBLL.Instance.ExecuteScalar("select count(1) from [dbo].[DISTRIBUTION_SHIP_INFO] where WEIGHBRIDGE_ID = '" + EscapeSql(weighing.WEIGHBRIDGE_ID) + "'") > 0)
                {
                    if (this.ObvalinCanEditData)
                    {
                        LogHelper.Debug(weighing.WEIGHBRIDGE_ID + "已经存在，且可以覆盖。");
                        // Text values are quoted and passed through EscapeSql, while
                        // TRANSACTION_DATE and the three decimals are written with their default
                        // ToString for the current culture. TRANSACTION_ID is not part of either
                        // statement.
                        var sql = string.Format(@"update [dbo].[DISTRIBUTION_SHIP_INFO] set [WEIGHBRIDGE_MACHINE] = '{0}',[TRANSACTION_DATE] = '{1}',[LICENSE_PLATE] = '{2}',[ITEM_NUMBER] = '{3}',[SHELVES_NAME] = '{4}',[TARE] = {5},[CROSS_WEIGHT] = {6},[NET_WT_WEIGHT] = {7},[ORGANIZATION_CODE] = '{8}' WHERE WEIGHBRIDGE_ID= '{9}'", EscapeSql(weighing.WEIGHBRIDGE_MACHINE), weighing.TRANSACTION_DATE, EscapeSql(weighing.LICENSE_PLATE), EscapeSql(weighing.ITEM_NUMBER), EscapeSql(weighing.SHELVES_NAME), weighing.TARE, weighing.CROSS_WEIGHT, weighing.NET_WT_WEIGHT, EscapeSql(weighing.ORGANIZATION_CODE), EscapeSql(weighing.WEIGHBRIDGE_ID));
                        ret = Weighing.BLL.ThirdPartyBLL.Instance.Execute(sql);
                        LogHelper.Debug(string.Format("已经存在，且可以覆盖。编号:{0},sql:{1},结果:{2}", weighing.WEIGHBRIDGE_ID, sql, ret));
                    }
                    else
                    {
                        // Returning here skips the state update at the end, so the local record
                        // keeps its current upload state.
                        LogHelper.Debug(weighing.WEIGHBRIDGE_ID + "已经存在，不允许修改。");
                        return;
                    }
                }
                else
                {
                    LogHelper.Debug(@"根据时间、车牌号 查不到记录。当作新数据加进去  " + weighing.WEIGHBRIDGE_ID + @" 新数据：" + Json.ToJson(weighing, "yyyy-MM-dd HH:mm:ss"));
                    {
                        var sql = string.Format(@"INSERT INTO [dbo].[DISTRIBUTION_SHIP_INFO]([WEIGHBRIDGE_MACHINE],[TRANSACTION_DATE],[LICENSE_PLATE],[ITEM_NUMBER],[SHELVES_NAME],[TARE],[CROSS_WEIGHT],[NET_WT_WEIGHT],[ORGANIZATION_CODE],[WEIGHBRIDGE_ID])VALUES('{0}','{1}','{2}','{3}','{4}',{5},{6},{7},'{8}','{9}')", EscapeSql(weighing.WEIGHBRIDGE_MACHINE), weighing.TRANSACTION_DATE, EscapeSql(weighing.LICENSE_PLATE), EscapeSql(weighing.ITEM_NUMBER), EscapeSql(weighing.SHELVES_NAME), weighing.TARE, weighing.CROSS_WEIGHT, weighing.NET_WT_WEIGHT, EscapeSql(weighing.ORGANIZATION_CODE), EscapeSql(weighing.WEIGHBRIDGE_ID));
                        ret = Weighing.BLL.ThirdPartyBLL.Instance.Execute(sql);
                        LogHelper.Debug(string.Format("根据时间、车牌号 查不到记录。当作新数据加进去 编号:{0},sql:{1},结果:{2}", weighing.WEIGHBRIDGE_ID, sql, ret));
                    }
                }
                // A positive result from Execute marks the record with state 1; zero or a negative
                // value marks it with state 2.
                if (ret > 0)
                {
                    LogHelper.Debug(serialNumber + "： 上传成功");
                    this.SetZcUploadState(serialNumber, 1);
                }
                else
                {
                    LogHelper.Debug(serialNumber + "： 上传失败");
                    this.SetZcUploadState(serialNumber, 2);
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Carries one record from the local entity into the SQL built in UploadWeight; the property
    /// names match the DISTRIBUTION_SHIP_INFO columns written there.
    /// </summary>
    public class CaldaTiaWeight
    {
        /// <summary>
        /// 地磅编码
        /// </summary>
        public string WEIGHBRIDGE_MACHINE { get; set; }

        /// <summary>
        /// 交易日期
        /// </summary>
        public DateTime TRANSACTION_DATE { get; set; }

        /// <summary>
        /// 车牌号
        /// </summary>
        public string LICENSE_PLATE { get; set; }

        /// <summary>
        /// 产品名称
        /// </summary>
        public string ITEM_NUMBER { get; set; }

        /// <summary>
        /// 货位
        /// </summary>
        public string SHELVES_NAME { get; set; }

        /// <summary>
        /// 皮重
        /// </summary>
        public decimal TARE { get; set; }

        /// <summary>
        /// 毛重
        /// </summary>
        public decimal CROSS_WEIGHT { get; set; }

        /// <summary>
        /// 净重
        /// </summary>
        public decimal NET_WT_WEIGHT { get; set; }

        /// <summary>
        /// 流水ID
        /// </summary>
        public int TRANSACTION_ID { get; set; }
        /// <summary>
        /// 磅单号
        /// </summary>
        public string WEIGHBRIDGE_ID { get; set; }

        /// <summary>
        /// 仓储物流中心
        /// </summary>
        public string ORGANIZATION_CODE { get; set; }
    }
}
