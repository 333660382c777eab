using System;
using MySqlConnector;

namespace Customize.MIMETORBeltScale
{
    /// <summary>
    /// 对接数据库（MySQL）连接: connection strings from MimetorDbSettings and the connection test
    /// of the settings form. SslModeItems (shown) and SslModeOptions (MySqlConnector SslMode names)
    /// are in the same order.
    /// </summary>
    public static class MimetorBeltScalePersistence
    {
        public static readonly string[] SslModeOptions = { "Disabled", "Preferred", "Required", "VerifyCA", "VerifyFull" };

        public static readonly string[] SslModeItems = { "不加密(Disabled)", "优先加密(Preferred)", "必须加密(Required)", "校验CA证书(VerifyCA)", "完全校验(VerifyFull)" };

        /// <summary>
        /// 连接字符串; an unknown SSL mode is sent as Disabled, a port of 0 or less as 3306.
        /// </summary>
        public static string BuildConnectionString(MimetorDbSettings settings)
        {
            var sslMode = Array.Find(SslModeOptions, o => string.Equals(o, settings.SslMode?.Trim(), StringComparison.OrdinalIgnoreCase)) ?? "Disabled";
            var builder = new MySqlConnectionStringBuilder
            {
                Server = settings.Ip ?? string.Empty,
                Port = (uint)(settings.Port > 0 ? settings.Port : 3306),
                Database = settings.Database ?? string.Empty,
                UserID = settings.User ?? string.Empty,
                Password = settings.Password ?? string.Empty,
                SslMode = (MySqlSslMode)Enum.Parse(typeof(MySqlSslMode), sslMode, true),
                ConnectionTimeout = 5,
                CharacterSet = "utf8mb4"
            };
            return builder.ConnectionString;
        }

        /// <summary>
        /// 测试连接
        /// </summary>
        public static bool TryTestConnection(MimetorDbSettings settings, out string message)
        {
            try
            {
                using (var conn = new MySqlConnection(BuildConnectionString(settings)))
                {
                    conn.Open();
                    message = "OK";
                    return true;
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                return false;
            }
        }
    }
}
