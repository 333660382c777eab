using System;
using System.Collections.Generic;
using System.Linq;
using Weighing;

namespace Customize.alnefen
{
    /// <summary>
    /// Single shared instance through Instance; the private constructor keeps other code from
    /// creating a second one.
    /// </summary>
    public class DeliveryBLL : DataDB<DeliveryEntity>
    {
        private DeliveryBLL()
        {
        }
        public static readonly DeliveryBLL Instance = new DeliveryBLL();

        /// <summary>
        /// 根据ID获取实体
        /// </summary>
        /// <param name="id">朔发单ID</param>
        public DeliveryEntity GetOrderById(string id)
        {
            // Match is by exact id; the id is a caller-supplied string, not a generated number.
            return Get(r => r.id == id);
        }
        /// <summary>
        /// 获取配货单实体列表
        /// </summary>
        /// <param name="orderNum"></param>
        /// <returns></returns>
        public IEnumerable<DeliveryEntity> GetDeliveryByOrder(string orderNum)
        {
            // Can return several rows for one order number, since each row carries the fields of a
            // single material.
            return GetList(r => r.orderNumber == orderNum);
        }

        /// <summary>
        /// 物理删除配货单
        /// </summary>
        /// <param name="list">配货单</param>
        /// <returns></returns>
        public int DeleteDelivery(params DeliveryEntity[] list)
        {
            // Every entity in list is used as a parameter source, so the statement runs with each
            // entity's own id bound to @id.
            string sql = $"DELETE FROM {TableName} WHERE [id]=@id";
            return db.ExecuteBySql(sql, list);
        }
        /// <summary>
        /// 保存配货单 编辑
        /// </summary>
        /// <param name="entity">配货单</param>
        /// <returns></returns>
        public int SaveDelivery(DeliveryEntity entity)
        {
            int r = 0;
            string id = entity.id;
            // A blank or whitespace id saves nothing and returns 0, so the caller must set id
            // before saving.
            if (!string.IsNullOrWhiteSpace(id))
            {
                var oldEntity = GetModel(PrimaryKey, id, string.Empty);
                if (oldEntity != null)
                {
                    oldEntity.updated_time = DateTime.Now;
                    var column = db.GetColumns(entity);
                    // id and created_time are dropped from the column list so an update never
                    // changes the key or the creation time.
                    column.Remove("id");
                    column.Remove("created_time");
                    r = db.Update(entity, id, column);
                }
                else
                {
                    // No row with this id exists yet, so the entity is inserted using the id it
                    // already carries.
                    r = db.Insert(entity);
                }
            }

            return r;
        }

        /// <summary>
        /// 根据Id设置使用状态
        /// </summary>
        /// <param name="id"></param>
        /// <param name="isUsed">true=已使用，false=未使用</param>
        /// <returns></returns>
        public int SetUsedStatus(string id, bool isUsed)
        {
            int r = 0;
            if (!string.IsNullOrWhiteSpace(id))
            {
                int status = isUsed ? 1 : 0;
                // Only rows whose status, read through IsNull, is 0 are changed. A row already at
                // 1 gives 0 affected rows and is not set back.
                string sql = $"UPDATE {TableName} SET data_status=@status WHERE id=@id AND {IsNull}(data_status,0)=0";
                var obj = new { id, status };
                r = db.ExecuteBySql(sql, obj);
            }
            return r;
        }
        /// <summary>
        ///  查询符合匹配条件的配货单  已配未过期未完成
        /// </summary>
        /// <param name="plate"></param>
        /// <param name="beginTime"></param>
        /// <returns></returns>
        public IEnumerable<DeliveryEntity> MatchDelivery(string plate,DateTime beginTime)
        {
            IEnumerable<DeliveryEntity> list = null;
            try
            {
                // Orders dated at or after beginTime match, so DateTime.Today finds an order whose
                // stored date carries a time of day.
                string sql = $"SELECT * FROM {TableName} WHERE licensePlate=@licensePlate AND orderDate>=@orderDate AND data_status=@data_status";
                DeliveryEntity entity = new DeliveryEntity() { licensePlate = plate, orderDate = beginTime, data_status = 0 };
                list = db.Query2<DeliveryEntity>(sql, entity);
            }
            catch (Exception ex)
            {
                // On failure the error is logged and null is returned, not an empty list, so
                // callers must check for null.
                LogHelper.Error(string.Format("查询符合条件的配货单异常：{0}", ex));
            }
            return list;
        }
        /// <summary>
        /// 查询配货单
        /// </summary>
        /// <param name="param">配货单查询参数</param>
        /// <param name="whereParam">自定义查询条件</param>
        /// <returns></returns>
        public IEnumerable<DeliveryEntity> Search(DeliveryQueryParam param, string whereParam)
        {
            // A null param returns null without querying.
            IEnumerable<DeliveryEntity> list = null;
            List<string> wheres = new List<string>();
            if (param != null)
            {
                // Half-open range: BeginTime at midnight of one day and EndTime at midnight of the
                // next cover exactly that day.
                wheres.Add($"deliveryDate>=@BeginTime");
                wheres.Add($"deliveryDate<@EndTime");
                // data_status (-1 all, 0 unused, 1 used) filters the use status, a null status read
                // as 0. It defaults to 0, so this filter is added unless it is set negative.
                if (param.data_status >= 0)
                {
                    wheres.Add($"{IsNull}(data_status,0)=@data_status");
                }
                string where = string.Join(" AND ", wheres);
                // whereParam is appended as raw SQL text after the built conditions.
                if (!string.IsNullOrEmpty(whereParam))
                {
                    where += " AND " + whereParam;
                }
                // id is a string column, so the descending order is text order.
                string sql = $"SELECT * FROM {TableName} WHERE {where} ORDER BY id DESC";
                list = db.Query2<DeliveryEntity>(sql, param);
            }
            return list;
        }
    }
}
