/*
 * Reads and updates rows of the Cust_MesOrder table through the DataDB base class, shared as one
 * Singleton instance. Lookups go by id, document number or car number, and a search builds a
 * filtered query from a MesOrderQueryParam. The update methods change data_status per row or per
 * whole document, or set the isUsed column.
 */
using System;
using System.Collections.Generic;
using Weighing;
using Weighing.BLL;
using Weighing.Comm;

namespace Customize.BraneRen
{
    /// <summary>
    /// Mes库 管理单据增删改
    /// </summary>
    public class MesOrderBLL : DataDB<MesOrderEntity>
    {
        /// <summary>
        /// 构造
        /// </summary>
        public MesOrderBLL()
        {
            // Called in the constructor, so it has run on the table before any query of this
            // instance.
            DbContextExt.FixTableStruct<MesOrderEntity>(this);
        }

        /// <summary>
        /// 内置实例
        /// </summary>
        public static MesOrderBLL Instance => Singleton<MesOrderBLL>.Instance;

        /// <summary>
        /// 单据Id取单据详情
        /// </summary>
        public MesOrderEntity GetOrderById(string id)
        {
            return Get(c => c.id == id);
        }

        /// <summary>
        /// 通过到单据号获取集合
        /// </summary>
        /// <param name="docNum">到单据号</param>
        /// <returns>结果集合</returns>
        public IEnumerable<MesOrderEntity> GetOrdersByDocNum(string docNum)
        {
            //当不存在时 返回空
            return GetList(x => x.docNumber == docNum);
        }

        /// <summary>
        /// 通过车号获取集合
        /// </summary>
        /// <param name="carNumber">车号</param>
        /// <returns>结果集合</returns>
        public IEnumerable<MesOrderEntity> GetOrdersByCarNumber(string carNumber)
        {
            // A blank car number returns null, not an empty list, so callers must check for null.
            IEnumerable<MesOrderEntity> lst = null;
            if (!string.IsNullOrWhiteSpace(carNumber))
            {
                // The base class's IsNull condition is prepended, and the car number is passed as
                // a parameter, not concatenated.
                var sql = "SELECT * FROM " + TableName + " WHERE " + IsNull + " AND carNumber = ?";
                lst = GetList(sql, carNumber);
            }
            return lst;
        }

        /// <summary>
        /// 更新单据明细对应数据状态
        /// </summary>
        public int UpdateLineStatusById(string id,int status)
        {
            //是否称重完成 0在途 1完成
            var result = 0;
            // A blank id returns 0 without a query; exceptions are logged and also return 0, so a
            // failure looks the same as no matching row.
            try
            {
                if (!string.IsNullOrWhiteSpace(id))
                {
                    var sql = "UPDATE " + TableName + " SET data_status = ? WHERE id = ?";
                    result = db.Execute(sql, status, id);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("更新对方单据" + id + "数据状态data_status失败,原因：" + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Matches on docNumber, so every line of one document changes status in a single
        /// statement; a blank number or an exception returns 0, as in UpdateLineStatusById.
        /// </summary>
        public int UpdateLineStatusByDocNum(string docNum, int status)
        {
            //是否称重完成 0在途 1完成
            var result = 0;
            try
            {
                if (!string.IsNullOrWhiteSpace(docNum))
                {
                    var sql = "UPDATE " + TableName + " SET data_status = ? WHERE docNumber = ?";
                    result = db.Execute(sql, status, docNum);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("更新对方单据" + docNum + "数据状态data_status失败,原因：" + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// 查询单据
        /// </summary>
        /// <param name="param">查询参数</param>
        public IEnumerable<MesOrderEntity> SearchOrder(MesOrderQueryParam param)
        {
            // A null param returns null instead of running an unfiltered query.
            IEnumerable<MesOrderEntity> result = null;
            var sql = new Sql("SELECT * FROM " + TableName);
            if (param != null)
            {
                // Both time bounds always apply; an unset EndTime stays DateTime.MinValue, so such
                // a search returns no rows.
                sql.Append("where created_time >= ?", param.BeginTime);
                sql.Append("and created_time <= ?", param.EndTime);
                // A negative data_status skips this filter, e.g. -1 means any status, while the
                // int default 0 limits results to pending orders.
                if (param.data_status >= 0)
                {
                    sql.Append("and data_status = ?", param.data_status);
                }
                if (!string.IsNullOrWhiteSpace(param.carNumber))
                {
                    // The value is wrapped in % for a substring match, e.g. "A12" matches "XA123".
                    sql.Append("and carNumber like ?", "%" + param.carNumber + "%");
                }
                if (!string.IsNullOrWhiteSpace(param.docNumber))
                {
                    sql.Append("and docNumber like ?", "%" + param.docNumber + "%");
                }
                if (!string.IsNullOrWhiteSpace(param.consigner))
                {
                    sql.Append("and consigner like ?", "%" + param.consigner + "%");
                }
                if (!string.IsNullOrWhiteSpace(param.consignee))
                {
                    sql.Append("and consignee like ?", "%" + param.consignee + "%");
                }
                if (!string.IsNullOrWhiteSpace(param.materialName))
                {
                    sql.Append("and materialName like ?", "%" + param.materialName + "%");
                }
                sql.Append("order by created_time desc");
                result = db.Fetch<MesOrderEntity>(sql);
            }
            return result;
        }

        /// <summary>
        /// Stores the flag as 1 or 0 and returns the affected row count; a blank id returns 0.
        /// There is no try block here, so database exceptions reach the caller.
        /// </summary>
        public int SetUsedStatus(string id, bool isUsed)
        {
            var result = 0;
            if(!string.IsNullOrWhiteSpace(id))
            {
                var isusedvalue = isUsed ? 1 : 0;
                // The IsNull condition from the base class also restricts which rows this update
                // can touch.
                var sql = "UPDATE " + TableName + " SET isUsed = ? WHERE " + IsNull + " AND id = ?";
                result = db.Execute(sql, isusedvalue, id);
            }
            return result;
        }
    }
}
