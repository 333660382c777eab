/*
 * Maps a preset type to the number of its PresetInfo table, and that number to the table name.
 * Several types share one table.
 */
using System;

namespace Weighing
{
    /// <summary>
    /// 预设类型 → 预设表（PresetInfo + 表号；无类型为车辆档案所在的 PresetInfo 表）
    /// </summary>
    public static class PresetTypeTable
    {
        public const string BaseTable = "PresetInfo";

        /// <summary>
        /// 表号：DisplayInput10..15 等本身即表号，其余按种类分配
        /// </summary>
        public static int TableNumber(PresetType presetType)
        {
            int n = (int)presetType;
            // Enum values below 100 are already table numbers and are returned unchanged.
            if (n < 100) return n;
            switch (presetType)
            {
                case PresetType.A: return 0;
                case PresetType.供应商:
                case PresetType.发货方: return 1;
                case PresetType.Consignee: return 2;
                case PresetType.Goods:
                case PresetType.AllGoods:
                case PresetType.物料类别: return 3;
                case PresetType.Specification: return 4;
                case PresetType.WorkerNo: return 5;
                case PresetType.通知司机: return 7;
                case PresetType.GateOpen: return 8;
                case PresetType.相机触发: return 9;
                case PresetType.QrCode: return 16;
                case PresetType.MaoZhong: return 17;
                case PresetType.NORVEVEL: return 18;
                case PresetType.VehiclePlateRecognitionData: return 19;
                case PresetType.铁路计划运输计划单: return 20;
                case PresetType.ExpiredCarFile: return 21;
                // Every other type at 100 or above shares table 22.
                default: return 22;
            }
        }

        public static string TableName(PresetType? presetType)
        {
            if (presetType == null) return BaseTable;
            int n = TableNumber(presetType.Value);
            // Number 0 maps to the bare PresetInfo table, which a null type also gets. For
            // example, Consignee gives 2 and so PresetInfo2.
            return n == 0 ? BaseTable : BaseTable + n;
        }
    }
}
