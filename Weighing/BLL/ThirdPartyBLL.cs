/*
 * Writes weighing results from the local weight_information store into an external order system's
 * database. The single ThirdPartyBLL instance looks up a record by serial number and picks
 * order_plan or car_plan from the car-plan option. It converts ton weights to kilograms, runs a
 * parameterised UPDATE through the inherited db connection and logs the outcome. In car-plan mode
 * a completed weighing also closes the car's plan. The method reports success only when the main
 * UPDATE changes at least one row.
 */
using System;
using Weighing.Entity;
using System.Linq.Expressions;

namespace Weighing.BLL
{
    public class ThirdPartyBLL : ThirdPartyDB<weight_informationEntity>
    {
        #region Costructor and lock

        /// <summary>
        /// Private so that every caller goes through Instance.
        /// </summary>
        private ThirdPartyBLL()
        {

        }
        private static ThirdPartyBLL cdp = null;
        private static readonly object cdq = new object();
        public static ThirdPartyBLL Instance
        {
            get
            {
                // The outer check skips the lock once the instance exists. The inner check, made
                // under the lock, stops two threads that both saw null from each building an
                // instance.
                if (cdp == null)
                {
                    lock (cdq)
                    {
                        if (cdp == null)
                        {
                            cdp = new ThirdPartyBLL();
                        }
                    }
                }
                return cdp;
            }
        }
        #endregion


        /// <summary>
        /// isFirst picks the first-pass update (status 2, gross weight only) or the completion
        /// update (status 3 with gross, tare and net weights). Returns false when no record matches
        /// the serial or the UPDATE changes no rows.
        /// </summary>
        public bool UpdateCarPlanInfo(string serial_number, bool isFirst)
        {
            int UNITS = 1000;                  //吨转KG
            weight_informationEntity weighEntity;
            decimal? Weight;
            string UpdateSql;

            var serial = serial_number;
            int result = 0;
            try
            {
                string CurrentTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                weighEntity = weight_informationBLL.Instance.Get(t => t.serial_number == serial);
                if (weighEntity != null)
                {
                    string poundName = weighEntity?.pound_type;
                    // The match ignores case, so "Incoming" maps to "in". Any other value,
                    // including a null pound_type, maps to "out".
                    string poundType = weighEntity?.pound_type?.ToLower() == "incoming" ? "in" : "out";
                    UpdateSql = string.Empty;
                    string SerialFieldName = weighEntity.order_serial;      //'产销单号
                    string TableName = "order_plan";

                    string WeighDataType;
                    decimal? TareWeight;
                    string LOG;

                    // Car-plan mode targets car_plan and matches on the car serial instead of the
                    // order serial.
                    if (opt.CarPlanMode) { TableName = "car_plan"; SerialFieldName = weighEntity.car_serial; }

                    if (isFirst)
                    {
                        WeighDataType = "2";        //ERP系统  2=毛重录入，3=毛皮重录入
                        //isttxfl 完成分量 2 =上磅，3=称重完成
                        Weight = weighEntity.gross_weight;
                        // Unit TD means tons, so 35.5 becomes 35500. Other units pass through
                        // unchanged.
                        if (weighEntity.unit1 == "TD") Weight = weighEntity.gross_weight * UNITS;
                        UpdateSql = string.Format("UPDATE {0} SET isttxfl = @0,typ = @1,ThirdTareTime = @2,ThirdGrossWeight = @3 WHERE {0}.{0}ount = @4 ",
                                                        TableName);

                        LogHelper.Trace($"{poundName},开始回传 称重类型：{WeighDataType}，重车重量：{Weight}，磅单【{serial}】,SQL:{UpdateSql}");

                        //执行sql语句
                        result = db.Execute(UpdateSql, new object[] { WeighDataType, poundType, CurrentTime, Weight, SerialFieldName });
                        LOG = $"将订单计划【{SerialFieldName}】 上 “{poundType}-{Weight}” 磅的重量回传给传送带订单管理系统";
                    }
                    else
                    {
                        WeighDataType = "3";
                        Weight = weighEntity.gross_weight;
                        TareWeight = weighEntity.tare_weight;
                        if (weighEntity.unit1 == "TD")
                        {
                            Weight = weighEntity.gross_weight * UNITS;
                            TareWeight = weighEntity.tare_weight * UNITS;
                        }
                        // Nullable subtraction: 35500 - 12000 gives 23500. A null gross or tare
                        // weight gives a null net weight.
                        decimal? nWeight = Weight - TareWeight;
                        UpdateSql = string.Format("UPDATE {0} SET isttxfl = @0,ThirdGrossTime = @1,ThirdGrossWeight = @2," +
                                                        "ThirdTareTime = @3,ThirdTareWeight = @4,ThirdNetWeight = @5 WHERE {0}.{0}ount = @6",
                                                        TableName);
                        LogHelper.Trace($"{poundName}开始回传 称重类型：{WeighDataType}，毛重：{Weight}，皮重：{TareWeight}，磅单【{serial}】,SQL:{UpdateSql}");
                        //执行sql语句
                        result = db.Execute(UpdateSql, new object[] { WeighDataType, CurrentTime, Weight, CurrentTime, TareWeight, nWeight, SerialFieldName });
                        //车辆计划模式 回传推送扫描号
                        if (opt.CarPlanMode)
                        {
                            // Closes the car_plan rows for this card id. Its row count is used
                            // only for the log line and does not change the return value.
                            var modelcarplan = car_planBLL.Instance.Execute("UPDATE car_plan SET car_plan.is_ending = 1 WHERE car_plan.car_id = @0", new object[] { weighEntity.card_id });
                            if (modelcarplan > 0) LogHelper.Trace($"门禁号【{weighEntity.card_id}】预约车次 【{weighEntity.memo4}】  关闭 胶带订单系统 成功！！");
                        }
                        LOG = $"将订单计划【{SerialFieldName}】 称重结果 (毛重：{Weight}，皮重：{TareWeight}，净重：{nWeight}) 回传给传送带订单管理系统";
                    }   
                    LogHelper.Trace($"【{serial}】开始回传传送带订单管理系统（OverloadLimitTable），SQL:{UpdateSql}；影响行数【{result}】");
                    DayLogBLL.Instance.WriteLog($"磅单【{serial}】【{poundName}】，{TableName}火车 {LOG}，影响行数；【{result}】");
                }
            }
            catch (Exception ex)
            {
                // The error is logged, not rethrown. result keeps whatever value it held when the
                // exception occurred.
                LogHelper.Error($"采集回传,磅单【{serial}】丨{ex.Message}");
            }
            return result > 0;
        }
    }
}
