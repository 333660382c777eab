using System;
using System.Collections.Generic;

namespace Weighing
{
    /// <summary>
    /// 保存称重数据前的参数（CustomizerBase.BeforeSavingInProcess）; built by CustomizerBase from the
    /// host's DataSaveArgs, sharing its field dictionary so changes reach the saved record.
    /// </summary>
    public class WeighDataSaveEventArgs : EventArgs
    {
        /// <summary>
        /// 字段值（字段名 → 值）
        /// </summary>
        public Dictionary<string, object> DataDic { get; set; }
        /// <summary>
        /// 订单号
        /// </summary>
        public string SerialNumber { get; set; }
        /// <summary>
        /// 是否第一次称重
        /// </summary>
        public bool IsFirstWeigh { get; set; }
        /// <summary>
        /// 是否手动称重（手动保存）
        /// </summary>
        public bool IsManualWeigh { get; set; }
    }
}
