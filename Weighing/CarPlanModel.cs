using System;
using Weighing.Entity;
using Weighing.Comm;
namespace Weighing
{
    /// <summary>
    /// Maps to table car_plan. KeyId is the key and is not auto-increment, so every row must be
    /// given a KeyId before it is inserted.
    /// </summary>
    [TableAttribute("car_plan")]
    [PrimaryKeyAttribute("KeyId" , AutoIncrement = false)]
    public class CarPlanModel : MemoModel
    {
        public CarPlanModel()
        {
        }

        /// <summary>
        /// KeyId 主键id
        /// </summary>
        [ColumnAttribute("keyId")]
        public string KeyId { get; set; }

        /// <summary>
        /// id 计划单内码
        /// </summary>
        [ColumnAttribute("id")]
        public string id { get; set; }

        /// <summary>
        /// 车牌
        /// </summary>
        [ColumnAttribute("car_number")]
        public string carNumber { get; set; }

        /// <summary>
        /// 收货人
        /// </summary>
        [ColumnAttribute("consignee")]
        public string consignee { get; set; }

        /// <summary>
        /// 发货人
        /// </summary>
        [ColumnAttribute("consigner")]
        public string consigner { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        [ColumnAttribute("created_time")]
        public string createdTime { get; set; }

        /// <summary>
        /// 创建人
        /// </summary>
        [ColumnAttribute("created_person")]
        public string createdPerson { get; set; }

        /// <summary>
        /// 称重类型
        /// </summary>
        [ColumnAttribute("pound_type")]
        public string poundType { get; set; }

        /// <summary>
        /// 修改人
        /// </summary>
        [ColumnAttribute("update_person")]
        public string updatePerson { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        [ColumnAttribute("update_time")]
        public string updateTime { get; set; }

        /// <summary>
        /// 过期时间
        /// </summary>
        [ColumnAttribute("expire_time")]
        public string expireTime { get; set; }

        /// <summary>
        /// 规格
        /// </summary>
        [ColumnAttribute("specification")]
        public string specification { get; set; }

        /// <summary>
        /// 仓库id
        /// </summary>
        [ColumnAttribute("stationid")]
        public string stationId { get; set; }

        /// <summary>
        /// 状态 屏蔽
        /// </summary>
        [ColumnAttribute("status")]
        public string status { get; set; }

        /// <summary>
        /// 状态 有效 无效
        /// </summary>
        [ColumnAttribute("statusNew")]
        public string statusNew { get; set; }

        /// <summary>
        /// 是否使用多次
        /// </summary>
        [ColumnAttribute("is_used")]
        public int? isUsed { get; set; }

        /// <summary>
        /// 物料
        /// </summary>
        [ColumnAttribute("variety")]
        public string variety { get; set; }

        /// <summary>
        /// 调度编号
        /// </summary>
        [ColumnAttribute("order_serial")]
        public string orderSerial { get; set; }

        /// <summary>
        /// 皮重
        /// </summary>
        [ColumnAttribute("tareWeight")]
        public decimal? tareWeight { get; set; }

        /// <summary>
        /// IC卡
        /// </summary>
        [ColumnAttribute("icid")]
        public string icid { get; set; }

        /// <summary>
        /// rfid
        /// </summary>
        [ColumnAttribute("rfid")]
        public string rfid { get; set; }

        /// <summary>
        /// 司机
        /// </summary>
        [ColumnAttribute("driver")]
        public string driver { get; set; }

        /// <summary>
        /// 是否预装
        /// </summary>
        [ColumnAttribute("preload")]
        public string preload { get; set; }

        /// <summary>
        /// 退货
        /// </summary>
        [ColumnAttribute("refundFlag")]
        public int refundFlag { get; set; }

        /// <summary>
        /// 使用次数
        /// </summary>
        [ColumnAttribute("useNumber")]
        public int? useNumber { get; set; } = 1;

        /// <summary>
        /// 已使用次数
        /// </summary>
        public int? usedNumber { get; set; } = 0;

        /// <summary>
        /// 下载相关的人员图片时间
        /// </summary>
        public DateTime download_time { get; set; }

        /// <summary>
        /// 是否已经下载人员图片
        /// </summary>
        public int download_pic { get; set; }

        /// <summary>
        /// 电话
        /// </summary>
        public string phone { get; set; }

        /// <summary>
        /// 数据来源 0来自其他地方 1来自接口端 2来自调度端 ; 0代表来自其他地方比如派车器或者字典工具
        /// 此字段用来避免 websocket 推送重复数据
        /// </summary>
        public int? dataSource { get; set; }

        /// <summary>
        /// 取款类型
        /// </summary>
        public int pickUpType { get; set; }

        /// <summary>
        /// 司机是否确认
        /// </summary>
        public int driverConfirm{get;set;}

        /// <summary>
        /// 呼出状态, 代表是否已经拨打过电话
        /// </summary>
        [ColumnAttribute("call_status")]
        public int? call_status { get; set; }

                /// <summary>
        /// 物流公司
        /// </summary>
        [ColumnAttribute("logistics")]
        public string logistics { get; set; }

    }
}
