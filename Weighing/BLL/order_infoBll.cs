/*
 * Looks up and updates orders in the order_info table through one instance created when the class
 * is first used; its constructor also makes sure a platform_order view exists. Orders are found by
 * car number and today's date, or by serial number. UpdateOrderInfo recalculates an order's totals
 * from its rows in vweight_information, and UpdateOrderCarCount adds one to car_count. Errors
 * while creating the view are only logged.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Weighing.Entity;

namespace Weighing.BLL
{
    /// <summary>
    /// 订单表
    /// </summary>
    public class order_infoBLL : DataDB<order_infoEntity>
    {
        /// <summary>
        /// 单例模式
        /// </summary>
        public static order_infoBLL Instance = new order_infoBLL();
        /// <summary>
        /// Only the Instance initializer calls this, so the view check runs once, before any query
        /// through this class.
        /// </summary>
        private order_infoBLL()
        {
            CreateTable();
        }
        /// <summary>
        /// 根据车牌号查询有效订单
        /// </summary>
        /// <param name="carNum"></param>
        /// <returns></returns>
        public order_infoEntity GetValidOrderByCar(string carNum)
        {
            // The date is an eight-digit yyyyMMdd string, and both bounds are inclusive, so an
            // order whose end_date is today still matches.
            var now = DateTime.Now.ToString("yyyyMMdd");
            return db.FirstOrDefault<order_infoEntity>("SELECT * FROM order_info where car_number=@0 and start_date<=@1 and end_date>=@1 ", carNum, now);

        }


        /// <summary>
        /// 根据订单号查询订单详细信息
        /// </summary>
        /// <param name="orderSerial"></param>
        /// <returns></returns>
        public order_infoEntity GetOrderView(string orderSerial)
        {
            order_infoEntity entity = null;
            // A null, empty or blank serial returns null without running a query.
            if (!string.IsNullOrWhiteSpace(orderSerial))
            {
                entity = db.FirstOrDefault<order_infoEntity>("SELECT * FROM order_info where serial_number=@0", orderSerial);
            }
            return entity;
        }
        public order_infoEntity GetOrderBySerial(string orderSerial)
        {
            // Unlike GetOrderView, this does not check the serial for blanks before querying.
            return Get(e => e.serial_number == orderSerial); ;
        }
        /// <summary>
        /// 更新订单信息
        /// </summary>
        /// <param name="orderNumber"></param>
        /// <returns></returns>
        public bool UpdateOrderInfo(string orderNumber)
        {
            if (orderNumber.IsEmpty())
            {
                return false;
            }
            string sql = string.Empty;

            // The three branches compute the same values and differ only in the function that
            // turns an empty SUM into 0: isnull, Nvl or IFNULL. For example, rows of 10 (is_valid
            // 1) and 15 (is_valid 2) give completed_quantity 25, use_count 2 and partial_quantity
            // 10.
            if (dbSet.DbType == DatabaseType.SqlServer)//sqlserver
            {
                sql = "UPDATE order_info SET completed_quantity = (SELECT isnull(SUM( net_weight ),0) FROM vweight_information WHERE order_number=@0 AND is_valid > 0 ), use_count = (SELECT count(*) FROM vweight_information WHERE order_number=@0 AND is_valid > 0 ),partial_quantity = (SELECT isnull(SUM( net_weight ),0) FROM vweight_information WHERE order_number=@0 AND is_valid = 1 ) WHERE serial_number = @0";
            }
            else if (dbSet.DbType == DatabaseType.Oracle)//oracle
            {
                sql = "UPDATE order_info SET completed_quantity =Nvl ( ( SELECT SUM( net_weight ) FROM vweight_information WHERE order_number = @0 AND is_valid > 0 ), 0 ), use_count = ( SELECT count(*) FROM vweight_information WHERE order_number = @0 AND is_valid > 0 ), partial_quantity = Nvl ( ( SELECT SUM( net_weight ) FROM vweight_information WHERE order_number = @0 AND is_valid = 1 ) ,0) WHERE serial_number = @0";

            }
            else if (dbSet.DbType == DatabaseType.MySql)
            {
                sql = "UPDATE order_info SET completed_quantity = IFNULL(( SELECT SUM( net_weight ) FROM vweight_information WHERE order_number = @0 AND is_valid > 0 ),0), use_count = ( SELECT count(*) FROM vweight_information WHERE order_number = @0 AND is_valid > 0 ), partial_quantity = IFNULL (( SELECT SUM( net_weight ) FROM vweight_information WHERE order_number = @0 AND is_valid = 1 ),0) WHERE serial_number = @0";

            }


            // True means an order_info row with this serial number was updated.
            return this.Execute(sql, orderNumber) > 0;
      
        }

        /// <summary>
        /// 更新订单已装车数量
        /// </summary>
        /// <param name="orderCode"></param>
        /// <returns></returns>
        public bool UpdateOrderCarCount(string orderCode)
        {
            // ifnull counts a NULL car_count as 0, so the first call stores 1.
            var rows = db.Execute("update order_info set car_count = ifnull(car_count,0)+1 where serial_number = @0 ", orderCode);
            return rows > 0;
        }



    

        /// <summary>
        ///创建平台订单表
        /// </summary>
        private void CreateTable()
        {
            try
            {
                //判断是否有该表
                string[] ignoreColumns = new string[] { "id", "pound_type", "order_quantity", "credit_amount", "is_used" };
             
                // Every order_info column except the listed names becomes a NULL column with the
                // same name.
                var cols = GetFields(TableName).Except(ignoreColumns).Select(e => $"NULL AS {e}");
                var colsStr = string.Join(",", cols);
                // The view is created only when the database named by dbSet.DbName does not
                // already list it.
                if (!db.GetViews(dbSet.DbName).Contains("platform_order"))
                {
                    // WHERE 1=0 gives the view columns but no rows: five constant zeros followed
                    // by the NULL columns, with IsNull placed on both sides of each identifier.
                    var createSql = $"CREATE VIEW {IsNull}platform_order{IsNull} AS SELECT 0 as {IsNull}id{IsNull}, 0 as {IsNull}pound_type{IsNull} ," +
                        $"0 as {IsNull}order_quantity{IsNull}, 0 as {IsNull}credit_amount{IsNull}, 0 as {IsNull}is_checked{IsNull},{colsStr} FROM {IsNull}order_info{IsNull}" +
                        $" WHERE 1=0";
                    Execute(createSql);
                }
             
            }
            catch (Exception e)
            {
                // The error is logged and not rethrown, so the instance is still created when the
                // view cannot be made.
                LogHelper.Error("平台订单表创建失败"+ e.Message);
            }
        }
    }

}
