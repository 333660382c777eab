namespace Weighing
{
    /// <summary>
    /// 数据库连接配置参数类
    /// </summary>
    public class DbSyncConnectionConfig
    {

        /// <summary>
        /// 客户端的编号，公司名、拼音码、编码，对应到A表的ftraderid的C表的fcustomerid
        /// </summary>
        private string _Client;
        /// <summary>
        /// 目标数据的连接服务器
        /// </summary>
        private string _ServerIP;
        /// <summary>
        /// 数据库名称
        /// </summary>
        private string _DbName;
        /// <summary>
        /// 登录名称
        /// </summary>
        private string _UserId;
        /// <summary>
        /// 登录密码
        /// </summary>
        private string _Password;
        /// <summary>
        /// access的路径
        /// </summary>
        private string _DbPath;
        /// <summary>
        /// 客户端的编号，公司名、拼音码、编码，对应到A表的ftraderid的C表的fcustomerid
        /// </summary>
        public string Client { get => _Client; set => _Client = value; }
        /// <summary>
        /// 目标数据的连接服务器
        /// </summary>
        public string ServerIP { get => _ServerIP; set => _ServerIP = value; }
        /// <summary>
        /// 数据库名称
        /// </summary>
        public string DbName { get => _DbName; set => _DbName = value; }
        /// <summary>
        /// 登录名称
        /// </summary>
        public string UserId { get => _UserId; set => _UserId = value; }
        /// <summary>
        /// 登录密码
        /// </summary>
        public string Password { get => _Password; set => _Password = value; }
        /// <summary>
        /// access的路径
        /// </summary>
        public string DbPath { get => _DbPath; set => _DbPath = value; }
    }

}
