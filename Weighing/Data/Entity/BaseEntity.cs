using System;
using Weighing.Comm;

namespace Weighing.Entity
{
    /// <summary>
    /// 实体基类：保存前由 DBService.Save 调用 Create（新增）或 Modify（修改）
    /// </summary>
    public class BaseEntity
    {
        /// <summary>
        /// 新增前的处理
        /// </summary>
        public virtual void Create()
        {
        }

        /// <summary>
        /// 修改前的处理
        /// </summary>
        public virtual void Modify(object keyValue)
        {
        }
    }

    /// <summary>
    /// 以字符串 id 为主键的实体
    /// </summary>
    [PrimaryKey("id", AutoIncrement = false)]
    public class EntityModel : BaseEntity
    {
        public string id { get; set; }

        /// <summary>
        /// 数据状态
        /// </summary>
        public int data_status { get; set; }

        public DateTime? created_time { get; set; }

        public DateTime? updated_time { get; set; }

        public DateTime? expired_time { get; set; }

        public override void Create()
        {
            if (string.IsNullOrEmpty(id))
            {
                id = Guid.NewGuid().ToString();
            }
        }

        public override void Modify(object keyValue)
        {
            if (keyValue != null)
            {
                id = keyValue.ToString();
            }
        }
    }
}
