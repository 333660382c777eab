/*
 * Runs SQL against the integration MySQL database. Every call rebuilds the connection string from
 * the current MIMETORBeltScale singleton. The stored password is decoded with LicenseManage.Decode
 * first, so edited settings are used on the next call. Each method opens its own connection and
 * disposes it when done. CheckConnection is the only method that catches errors, which it logs and
 * turns into false. ExecuteDataRow and ExecuteNonQuery let connection and SQL exceptions reach the
 * caller.
 */
using System;
using System.Data;
using MySqlConnector;
using Weighing;

namespace Customize.MIMETORBeltScale
{
    /// <summary>
    /// 对接数据库（MySQL）访问, with the connection from the MIMETORBeltScale options
    /// (MimetorDb*, the password stored encoded as the settings form saves it).
    /// </summary>
    public static class SqlMySQLHelper
    {
        static string ConnectionString()
        {
            // The options are read on every call rather than cached. An unknown SSL mode or a port
            // of 0 or less is normalized later by BuildConnectionString.
            var opt = MIMETORBeltScale.Instance;
            return MimetorBeltScalePersistence.BuildConnectionString(new MimetorDbSettings
            {
                Ip = opt.MimetorDbIp,
                Port = opt.MimetorDbPort,
                Database = opt.MimetorDbName,
                User = opt.MimetorDbUser,
                Password = LicenseManage.Decode(opt.MimetorDbPwd),
                SslMode = opt.MimetorDbSslMode
            });
        }

        /// <summary>
        /// 对接开启且数据库可连接
        /// </summary>
        public static bool CheckConnection()
        {
            var opt = MIMETORBeltScale.Instance;
            // A disabled integration or a blank host returns false without opening a connection or
            // writing to the log.
            if (!opt.MimetorEnable || string.IsNullOrWhiteSpace(opt.MimetorDbIp))
            {
                return false;
            }
            try
            {
                using (var conn = new MySqlConnection(ConnectionString()))
                {
                    // Opening the connection is the whole test. Leaving the using block by return
                    // still disposes the connection.
                    conn.Open();
                    return true;
                }
            }
            catch (Exception ex)
            {
                // The failure is logged and reported as false rather than thrown.
                LogHelper.Error("对接数据库连接失败：" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 查询，返回结果行数
        /// </summary>
        public static int ExecuteDataRow(string sql, params MySqlParameter[] parameters)
        {
            using (var conn = new MySqlConnection(ConnectionString()))
            using (var cmd = new MySqlCommand(sql, conn))
            {
                // With no parameters given, params supplies an empty array and nothing is added.
                cmd.Parameters.AddRange(parameters);
                // The whole result set is loaded into the table, and only its row count is
                // returned. For example, a SELECT matching 3 rows gives 3, and the rows are then
                // discarded.
                var table = new DataTable();
                conn.Open();
                using (var reader = cmd.ExecuteReader())
                {
                    table.Load(reader);
                }
                return table.Rows.Count;
            }
        }

        /// <summary>
        /// 执行，返回影响行数
        /// </summary>
        public static int ExecuteNonQuery(string sql, params MySqlParameter[] parameters)
        {
            using (var conn = new MySqlConnection(ConnectionString()))
            using (var cmd = new MySqlCommand(sql, conn))
            {
                cmd.Parameters.AddRange(parameters);
                conn.Open();
                // Returns the affected-row count reported by the driver. Exceptions from Open or
                // from execution propagate.
                return cmd.ExecuteNonQuery();
            }
        }
    }
}
