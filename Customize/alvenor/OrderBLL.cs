/*
 * Order data access built on DataDB<order_infoEntity>, exposed through one static Instance. Key
 * lookups read either the order_info table through Get or the vworder_info view. A second lookup
 * matches on serial number, consignee and variety together. SetStatus updates one order, Search
 * builds a filtered, newest-first DataTable, and BuildOrderView rewrites the view from the
 * entity's properties. Every method except GetByKey catches exceptions, logs them, and returns
 * null, -1 or false instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Imaging;
using System.Linq;

using Weighing;
using Weighing.BLL;
using Weighing.Entity;

namespace Customize.alvenor
{
    /// <summary>
    /// 订单 - 业务逻辑
    /// </summary>
    public class OrderBLL : DataDB<order_infoEntity>
    {
        private OrderBLL() { }

        /// <summary>
        /// 实例
        /// </summary>
        public static readonly OrderBLL Instance = new OrderBLL();

        /// <summary>
        /// 按主键获取实体
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public order_infoEntity GetByKey(string key)
        {
            // A blank key returns null without querying.
            if (!string.IsNullOrWhiteSpace(key))
            {
                return Get(m => m.KeyId == key);
            }
            return null;
        }

        /// <summary>
        /// 获取完整视图
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public order_infoEntity GetViewByKey(string key)
        {
            order_infoEntity entity = null;
            try
            {
                if (!string.IsNullOrWhiteSpace(key))
                {
                    // This reads the view, not the table, so only the columns that BuildOrderView
                    // puts in the view are filled.
                    entity = db.FirstOrDefault<order_infoEntity>("SELECT TOP 1 * FROM vworder_info WHERE KeyId = @0", key);
                }
            }
            catch (Exception err)
            { LogHelper.Error(err.Message); }

            return entity;
        }

        /// <summary>
        /// 按号获取实体
        /// </summary>
        public order_infoEntity GetOrderInfo(string sn, string consignee, string variety)
        {
            order_infoEntity order = null;
            try
            {
                if (!string.IsNullOrWhiteSpace(sn))
                {
                    // All three values must match exactly, and TOP 1 returns a single row if
                    // several match. NOLOCK lets the read proceed without waiting for other
                    // transactions' locks.
                    order = db.FirstOrDefault<order_infoEntity>("SELECT TOP 1 * FROM [vworder_info] WITH(NOLOCK) WHERE serial_number = @0 AND consignee = @1 AND variety = @2", sn, consignee, variety);
                }
            }
            catch (Exception err)
            { LogHelper.Error(err.Message); }

            return order;
        }

        /// <summary>
        /// 设置状态
        /// </summary>
        public int SetStatus(string key, int status)
        {
            // -1 marks a failed update, as opposed to 0, which means no row had that key.
            int line = -1;

            try
            {
                line = Execute("UPDATE [order_info] SET [status] = @1 WHERE [KeyId] = @0", key, status);
            }
            catch (Exception err)
            { LogHelper.Error(string.Format("更新订单状态时发生错误:{0}", err)); }

            return line;
        }

        /// <summary>
        /// 搜索
        /// </summary>
        /// <returns></returns>
        public DataTable Search(QueryModel p)
        {
            DataTable dt = null;
            try
            {
                String sql = null;
                sql = @"SELECT
               KeyId
              ,serial_number
              ,consignee
              ,variety
              ,[order_quantity]
              ,[completed_quantity]
              ,[surplus_quantity]
              ,case [status] WHEN 1 THEN '未完成' WHEN 2 THEN '已完成' ELSE '' END as statusText
              ,end_time
              ,creator_id
              ,create_time
              ,modifier_id
              ,modify_time 
              FROM [order_info] WITH(NOLOCK) WHERE 1=1";
                List<string> condition = new List<string>();
                // The date range is always added, so the list is never empty and the WHERE clause
                // always gets the "AND" prefix.
                condition.Add(" create_time BETWEEN @BeginTime AND @EndTime ");

                if (!string.IsNullOrWhiteSpace(p.serial_number))
                {
                    condition.Add(" serial_number LIKE @serial_number ");
                    // The caller's object is changed in place to wrap the text in wildcards for a
                    // contains match. Example: "abc" becomes "%abc%".
                    p.serial_number = "%" + p.serial_number + "%";
                }
                if (!string.IsNullOrWhiteSpace(p.consignee))
                {
                    condition.Add(" consignee LIKE @consignee ");
                    p.consignee = "%" + p.consignee + "%";
                }
                if (!string.IsNullOrWhiteSpace(p.variety))
                {
                    condition.Add(" variety LIKE @variety ");
                    p.variety = "%" + p.variety + "%";
                }
                if (string.IsNullOrWhiteSpace(p.StatusText))
                {
                    // With no status text, both open (1) and finished (2) orders are listed, and
                    // the text is set to the label for "any".
                    condition.Add(" [status] IN (1,2) ");
                    p.StatusText = "不限";
                }
                else
                {
                    // The filter binds @status, so the status value on p decides the match, not
                    // StatusText.
                    condition.Add(" [status] = @status ");
                }

                var where = string.Empty;
                if (condition.Count > 0)
                {
                    where = " AND " + string.Join(" AND ", condition);
                }

                sql = sql + " " + where + " ORDER BY create_time DESC";

                // Parameter names such as @BeginTime and @serial_number match the properties of p
                // passed here.
                dt = GetDataTable2(sql, p);
            }
            catch (Exception err)
            { LogHelper.Error(err.Message); }
            return dt;
        }

        /// <summary>
        /// 构建订单视图
        /// </summary>
        /// <returns></returns>
        public bool BuildOrderView()
        {
            bool yes = false;

            // Properties with these names are left out of the view.
            string p_str = "WeighingId,SwitchType,Status,OrderMode,MaterialNo,MaterialName,Manufacturer,Weigher";
            IEnumerable<string> tokens = p_str.Split(',');
            // The view uses every public property of order_infoEntity except the excluded names,
            // in reflection order. Except also drops duplicate names.
            tokens = typeof(order_infoEntity).GetProperties().Select(m => m.Name).Except(tokens).Select(m => m);
            // Example: KeyId and serial_number join to "KeyId],[serial_number", which the
            // surrounding brackets turn into [KeyId],[serial_number].
            string columns_str = string.Join("],[", tokens);
            string sql_raw = "ALTER VIEW [vworder_info] AS SELECT [" + columns_str + "] FROM [order_info] WITH(NOLOCK) ";

            try
            {
                // The stored procedure runs before the ALTER. If either call throws, the ALTER is
                // skipped or fails, and the method returns false.
                Execute("EXECUTE [dbo].[CreateOpenQueryTemplateDataSourceView]");
                Execute(sql_raw);
                yes = true;
            }
            catch (Exception err)
            { LogHelper.Error(err.Message); }

            return yes;
        }
    }
}
