/*
 * Applies schema updates for the weighing program to two databases: the settings database reached
 * through SystemSettingsBLL and the weight database reached through weight_informationBLL. Each
 * method marked [Execute] is a thin wrapper that calls a private core method. ExecSqlCore records
 * a start time, runs SchemaBuilder.Ensure on the settings context and then on the weight context,
 * and finally calls LoadMainDatabaseVer. The LED step builds a list of column definitions and adds
 * each one to the table mapped to Device_LedEntity.
 */
using System;
using System.Collections.Generic;
using Weighing.BLL;
using System.Diagnostics.Tracing;

namespace Weighing
{
    /// <summary>
    /// 特殊的更改数据库的方式
    /// 在这里执行原始数据更新程序
    /// </summary>
    public partial class DatabaseVer
    {
        private DateTime startTime;
        /// <summary>
        /// Weight database context; its DbSet goes to SchemaBuilder.Ensure with the flag false.
        /// </summary>
        private DbContext dapper_weight = weight_informationBLL.Instance.Dapper;
        /// <summary>
        /// Settings database context; its DbSet goes to Ensure with the flag true, and it receives
        /// the LED column additions.
        /// </summary>
        private DbContext dapper = SystemSettingsBLL.Instance.Dapper;
        private List<TableStruct> tableStructList = new List<TableStruct>();
        private List<TableStruct> tableStructWeightList = new List<TableStruct>();
        SysOptions sysOptions = SysOptions.Instance;

        public DatabaseVer()
        {
        }


        [Execute]
        public void ExecSql()
        {
            ExecSqlCore();
        }

        [Execute]
        private void ver_18()
        {
            ver_18_core();
        }


        [Execute]
        private void ver_20()
        {
            ver_20_core();
        }

        [Execute]
        private void ver_22()
        {
            ver_22_core();
        }

        /// <summary>
        /// Appends ten LED column definitions to the caller's list and returns that same list, so
        /// any entries already in it come first. The two integer columns with defaults are
        /// DisplayMode (0) and ScreenId (99).
        /// </summary>
        private List<ColumnInfo> createLedColumns(List<ColumnInfo> columns)
        {
            columns.Add(new ColumnInfo { ColumnName = "DisplayMode", ColumnType = ColumnType.INT, DefaultValue = 0, Description = "LED 连接方式 (0: 串口, 1: 网络)" });
            columns.Add(new ColumnInfo { ColumnName = "ScreenId", ColumnType = ColumnType.INT, DefaultValue = 99, Description = "LED 屏幕 ID" });
            columns.Add(new ColumnInfo { ColumnName = "DisplayRotate", ColumnType = ColumnType.INT, DefaultValue = 0, Description = "LED 旋转方向" });
            columns.Add(new ColumnInfo { ColumnName = "NetWork", ColumnType = ColumnType.NVARCHAR, Length = 200, Description = "网络模式下的 IP 地址" });
            columns.Add(new ColumnInfo { ColumnName = "Port", ColumnType = ColumnType.NVARCHAR, Length = 50, Description = "网络模式下的端口号" });
            columns.Add(new ColumnInfo { ColumnName = "Baudrate", ColumnType = ColumnType.NVARCHAR, Length = 50, Description = "串口波特率" });
            columns.Add(new ColumnInfo { ColumnName = "ColorOpen", ColumnType = ColumnType.TEXT, Description = "是否开启色彩显示" });
            columns.Add(new ColumnInfo { ColumnName = "ColumnOne", ColumnType = ColumnType.NVARCHAR, Length = 50, Description = "单排列显示格式" });
            columns.Add(new ColumnInfo { ColumnName = "ColumnTwo", ColumnType = ColumnType.NVARCHAR, Length = 50, Description = "双排列显示格式" });
            columns.Add(new ColumnInfo { ColumnName = "Font", ColumnType = ColumnType.TEXT, Description = "字体样式" });

            return columns;
        }

        [Execute]
        private void createLedDisplayTable()
        {
            createLedDisplayTableCore();
        }

        /// <summary>
        /// Brings both databases up to the tables and columns of the entities, then runs the
        /// main database checks.
        /// </summary>
        private void ExecSqlCore()
        {
            // Set before any schema work, so it marks the start of the whole run.
            startTime = DateTime.Now;
            SchemaBuilder.Ensure(dapper.DbSet, true);
            SchemaBuilder.Ensure(dapper_weight.DbSet, false);
            // Runs only after both databases have been through Ensure.
            LoadMainDatabaseVer();
        }

        private void ver_18_core()
        {
            SchemaBuilder.Ensure(dapper.DbSet, true);
        }

        private void ver_20_core()
        {
            SchemaBuilder.Ensure(dapper_weight.DbSet, false);
        }

        private void ver_22_core()
        {
            // Goes through the [Execute] wrapper, which then calls createLedDisplayTableCore.
            createLedDisplayTable();
        }

        /// <summary>
        /// Adds the LED display columns to the Device_Led table of the settings database.
        /// </summary>
        private void createLedDisplayTableCore()
        {
            // The table name comes from the PocoData mapping of Device_LedEntity, so it follows
            // that entity's mapping.
            string table = PocoData.ForType(typeof(Weighing.Entity.Device_LedEntity)).TableInfo.TableName;
            // Starting from a new empty list means only the ten LED columns are added.
            foreach (var column in createLedColumns(new List<ColumnInfo>()))
            {
                dapper.AddColumn(table, column);
            }
        }
    }
}
