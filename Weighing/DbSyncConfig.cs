using System;
using System.Collections.Generic;


namespace Weighing
{
    /// <summary>
    /// 数据库同步配置参数类
    /// </summary>
    public class DbSyncConfig
    {
        /// <summary>
        /// 是否启用数据同步
        /// </summary>
        private bool _UseDataSync;

        /// <summary>
        /// 指定哪些需要同步的表
        /// </summary>
        private List<string> _IncludeTable;

        /// <summary>
        /// 忽略哪些需要同步的表
        /// </summary>
        private List<string> _IgnoreTable;
        /// <summary>
        /// 是否为后台同步
        /// </summary>
        private bool _IsBackgroundSync;
        /// <summary>
        /// 同步的时间间隔
        /// </summary>
        private int _SyncIntervalMinutes;
        /// <summary>
        /// 后台需要同步的表
        /// </summary>
        private List<string> _BackgroundSyncTable;

        /// <summary>
        /// 后台同步时间
        /// </summary>
        private DateTime _BackgroundSyncDate;
        /// <summary>
        /// 目标数据库类型键
        /// </summary>
        private string _TargetDatabaeTypeKey;

        /// <summary>
        /// 数据库连接配置参数类
        /// </summary>
        private List<DbSyncConnectionConfig> _DbSyncConnectionConfigList;

        /// <summary>
        /// 是否启用数据同步
        /// </summary>
        public bool UseDataSync { get => _UseDataSync; set => _UseDataSync = value; }
        /// <summary>
        /// 指定哪些需要同步的表
        /// </summary>
        public List<string> IncludeTable { get => _IncludeTable; set => _IncludeTable = value; }

        /// <summary>
        /// 忽略哪些需要同步的表
        /// </summary>
        public List<string> IgnoreTable { get => _IgnoreTable; set => _IgnoreTable = value; }
        /// <summary>
        /// 是否为后台同步
        /// </summary>
        public bool IsBackgroundSync { get => _IsBackgroundSync; set => _IsBackgroundSync = value; }
        /// <summary>
        /// 同步的时间间隔
        /// </summary>
        public int SyncIntervalMinutes { get => _SyncIntervalMinutes; set => _SyncIntervalMinutes = value; }
        /// <summary>
        /// 后台需要同步的表
        /// </summary>
        public List<string> BackgroundSyncTable { get => _BackgroundSyncTable; set => _BackgroundSyncTable = value; }
        /// <summary>
        /// 后台同步时间
        /// </summary>
        public DateTime BackgroundSyncDate { get => _BackgroundSyncDate; set => _BackgroundSyncDate = value; }
        /// <summary>
        /// 目标数据库类型键
        /// </summary>
        public string TargetDatabaeTypeKey { get => _TargetDatabaeTypeKey; set => _TargetDatabaeTypeKey = value; }
        /// <summary>
        /// 数据库连接配置参数类
        /// </summary>
        public List<DbSyncConnectionConfig> DbSyncConnectionConfigList { get => _DbSyncConnectionConfigList; set => _DbSyncConnectionConfigList = value; }

    }
}
