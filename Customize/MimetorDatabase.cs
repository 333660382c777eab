/*
 * Connects to a MySQL database whose address, credentials and SSL mode come from the
 * MIMETORBeltScale plugin instance, and runs single SQL commands on it. Each Execute method gets
 * an open connection from OpenConnection, which builds a connection string from the settings, and
 * disposes that connection when the command finishes. The static constructor also hooks AppDomain
 * assembly resolution so that the listed assembly names can be loaded from the application folder
 * or from this assembly's folder.
 */
using System;
using System.Data;
using System.IO;
using System.Reflection;
using Customize.MIMETORBeltScale;
using MySqlConnector;
using Weighing;

internal static class MimetorDatabase
{
    public static readonly string[] PrimaryNames;
    public static readonly string[] SecondaryNames;
    private static readonly string[] s_resolvableAssemblies;

    static MimetorDatabase()
    {
        PrimaryNames = new string[]
        {
            StringTable.ady(-284257575),
            StringTable.ady(-284257730),
            StringTable.ady(-284257777)
        };
        SecondaryNames = new string[]
        {
            StringTable.ady(-284257096),
            StringTable.ady(-284257764),
            StringTable.ady(-284257684)
        };
        s_resolvableAssemblies = new string[]
        {
            StringTable.ady(-284257665)
        };
        // Once the class is first used, the handler stays attached for the life of the AppDomain;
        // nothing in this class removes it.
        AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
    }

    /// <summary>
    /// Blank input and one specific table string both give None. Otherwise the trimmed text is
    /// parsed case-insensitively, so " required " gives Required, and any unrecognised text falls
    /// back to None.
    /// </summary>
    private static MySqlSslMode ParseSslMode(string value)
    {
        if (string.IsNullOrWhiteSpace(value))
        {
            return MySqlSslMode.None;
        }
        if (string.Equals(value.Trim(), StringTable.ady(-284257707), StringComparison.OrdinalIgnoreCase))
        {
            return MySqlSslMode.None;
        }
        if (Enum.TryParse(value.Trim(), true, out MySqlSslMode result))
        {
            return result;
        }
        return MySqlSslMode.None;
    }

    private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
    {
        try
        {
            AssemblyName assemblyName = new AssemblyName(args.Name);
            string name = assemblyName.Name;
            // Only names in s_resolvableAssemblies are handled; every other request returns null,
            // so the runtime keeps looking elsewhere.
            if (string.IsNullOrWhiteSpace(name) || Array.IndexOf(s_resolvableAssemblies, name) < 0)
            {
                return null;
            }
            // Folders are searched in order, the application base folder first. The first existing
            // file that is not older than the requested version is loaded.
            string[] array = new string[]
            {
                AppDomain.CurrentDomain.BaseDirectory,
                Path.GetDirectoryName(typeof(MimetorDatabase).Assembly.Location)
            };
            foreach (string text in array)
            {
                if (string.IsNullOrWhiteSpace(text))
                {
                    continue;
                }
                string text2 = Path.Combine(text, name + StringTable.ady(-284254808));
                if (!File.Exists(text2))
                {
                    continue;
                }
                AssemblyName assemblyName2 = AssemblyName.GetAssemblyName(text2);
                // A candidate older than the requested version is logged and skipped; if either
                // version is missing, the comparison is skipped.
                if (assemblyName.Version != null && assemblyName2.Version != null && assemblyName2.Version < assemblyName.Version)
                {
                    LogHelper.Error(string.Format(StringTable.ady(-284254785), text2, assemblyName2.Version, assemblyName.Version));
                    continue;
                }
                LogHelper.Error(StringTable.ady(-284254736) + text2 + StringTable.ady(-284254931) + args.Name + StringTable.ady(-284241326));
                return Assembly.LoadFrom(text2);
            }
        }
        catch (Exception ex)
        {
            // Any failure, such as a bad name or an unreadable file, is logged and yields null
            // instead of propagating out of the resolve event.
            LogHelper.Error(StringTable.ady(-284254916) + ex.Message);
        }
        return null;
    }

    private static MIMETORBeltScale GetPlugin()
    {
        return MIMETORBeltScale.Instance;
    }

    public static bool IsConfigured()
    {
        // Only the IP is checked, so a set IP with an empty database name still counts as
        // configured.
        return !string.IsNullOrWhiteSpace(GetPlugin().MimetorDbIp);
    }
    public static MimetorDbSettings GetSettings()
    {
        MIMETORBeltScale mimeTorBeltScale = GetPlugin();
        // The stored password passes through LicenseManage.Decode. The SSL mode stays as text
        // until BuildConnectionString parses it.
        return new MimetorDbSettings
        {
            Ip = mimeTorBeltScale.MimetorDbIp,
            Port = mimeTorBeltScale.MimetorDbPort,
            Database = mimeTorBeltScale.MimetorDbName,
            User = mimeTorBeltScale.MimetorDbUser,
            Password = LicenseManage.Decode(mimeTorBeltScale.MimetorDbPwd),
            SslMode = mimeTorBeltScale.MimetorDbSslMode
        };
    }
    public static string BuildConnectionString(MimetorDbSettings settings)
    {
        // A null settings object throws ArgumentNullException. Null text fields become empty
        // strings, and all of them except the password are trimmed.
        if (settings == null)
        {
            throw new ArgumentNullException(StringTable.ady(-284254955));
        }
        // A port of 0 or below becomes 3306, so 0 gives 3306 while 3307 stays 3307. Public key
        // retrieval is allowed only when the SSL mode is not None. The pool holds 1 to 20
        // connections, with a 15-second connect timeout and a 60-second command timeout.
        return new MySqlConnectionStringBuilder
        {
            Server = (settings.Ip ?? string.Empty).Trim(),
            Port = (uint)((settings.Port <= 0) ? 3306 : settings.Port),
            Database = (settings.Database ?? string.Empty).Trim(),
            UserID = (settings.User ?? string.Empty).Trim(),
            Password = (settings.Password ?? string.Empty),
            SslMode = ParseSslMode(settings.SslMode),
            AllowPublicKeyRetrieval = ParseSslMode(settings.SslMode) != MySqlSslMode.None,
            CharacterSet = StringTable.ady(-284254872),
            Pooling = true,
            MinimumPoolSize = 1u,
            MaximumPoolSize = 20u,
            ConnectionTimeout = 15u,
            DefaultCommandTimeout = 60u
        }.ConnectionString;
    }
    public static MySqlConnection OpenConnection()
    {
        return OpenConnection(GetSettings());
    }

    /// <summary>
    /// The caller owns the returned open connection and must dispose it; exceptions from Open
    /// propagate.
    /// </summary>
    public static MySqlConnection OpenConnection(MimetorDbSettings settings)
    {
        MySqlConnection mySqlConnection = new MySqlConnection(BuildConnectionString(settings));
        mySqlConnection.Open();
        return mySqlConnection;
    }

    /// <summary>
    /// On success it returns true and leaves the message null. On any exception it returns false,
    /// sets the message to the exception text, and logs host, port, database, user and the
    /// exception, even when settings is null.
    /// </summary>
    public static bool TestConnection(MimetorDbSettings settings, out string message)
    {
        message = null;
        try
        {
            using (MySqlConnection conn = OpenConnection(settings))
            {
                return conn.State == ConnectionState.Open;
            }
        }
        catch (Exception ex)
        {
            message = ex.Message;
            var ip = settings == null ? string.Empty : settings.Ip;
            var port = settings == null ? 0 : settings.Port;
            var database = settings == null ? string.Empty : settings.Database;
            var user = settings == null ? string.Empty : settings.User;
            LogHelper.Error(string.Format(StringTable.ady(-284254854), ip, port, database, user, ex));
            return false;
        }
    }
    public static int ExecuteNonQuery(string sql, MySqlParameter[] parameters)
    {
        using (MySqlConnection conn = OpenConnection())
        using (MySqlCommand cmd = conn.CreateCommand())
        {
            cmd.CommandText = sql;
            if (parameters != null && parameters.Length > 0)
            {
                cmd.Parameters.AddRange(parameters);
            }
            return cmd.ExecuteNonQuery();
        }
    }
    public static long ExecuteScalarInt64(string sql, MySqlParameter[] parameters)
    {
        using (MySqlConnection conn = OpenConnection())
        using (MySqlCommand cmd = conn.CreateCommand())
        {
            cmd.CommandText = sql;
            if (parameters != null && parameters.Length > 0)
            {
                cmd.Parameters.AddRange(parameters);
            }
            var obj = cmd.ExecuteScalar();
            // No row and SQL NULL both give 0, so a caller cannot tell them apart from a real 0.
            if (obj == null || obj == DBNull.Value)
            {
                return 0L;
            }
            return Convert.ToInt64(obj);
        }
    }
}
