using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Weighing.BLL;
using Weighing.Entity;
using Xunit;

namespace Weighing.Tests
{
    /// <summary>
    /// Points the program's databases at SQLite files in a temporary folder before any BLL or
    /// option is touched (DatabaseHelper reads the [DB] part of the settings file).
    /// </summary>
    public static class TestDatabases
    {
        public static readonly string Folder;

        static TestDatabases()
        {
            Folder = Path.Combine(Path.GetTempPath(), "weighing-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            string ini = Path.Combine(Folder, "Weighing.ini");
            File.WriteAllText(ini, "[DB]\nDbType=SQLite\nDbPath=data.db\nConfigPath=config.db\n");
            DatabaseHelper.Load(ini);
        }

        public static void Use()
        {
        }
    }

    /// <summary>
    /// The weighing table through the first commit's DataDB/DBService code (weight_informationBLL
    /// itself is not in the build yet).
    /// </summary>
    public class WeightRecords : DataDB<weight_informationEntity>
    {
    }

    /// <summary>
    /// A private MariaDB server on loopback for the MySQL path, started only when Debian's
    /// mariadb-server is installed (its own data folder, a free port, no grant tables).
    /// </summary>
    public sealed class MariaDbServer : IDisposable
    {
        private const string Daemon = "/usr/sbin/mariadbd";
        private readonly Process _process;
        private readonly string _folder;

        public int Port { get; }

        public static bool Available => File.Exists(Daemon) && File.Exists("/usr/bin/mariadb-install-db");

        public MariaDbServer()
        {
            _folder = Path.Combine(Path.GetTempPath(), "weighing-mariadb-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_folder);
            string data = Path.Combine(_folder, "data");
            Run("/usr/bin/mariadb-install-db", $"--no-defaults --datadir={data} --user=root --auth-root-authentication-method=normal --skip-test-db");
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            _process = Process.Start(new ProcessStartInfo(Daemon,
                $"--no-defaults --datadir={data} --socket={_folder}/sock --port={Port} --bind-address=127.0.0.1 --user=root --skip-grant-tables --pid-file={_folder}/pid")
            { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();
            for (int i = 0; i < 300; i++)
            {
                try
                {
                    using (var c = new TcpClient()) { c.Connect(IPAddress.Loopback, Port); return; }
                }
                catch (SocketException)
                {
                    System.Threading.Thread.Sleep(100);
                }
            }
            throw new InvalidOperationException("MariaDB did not start");
        }

        private static void Run(string file, string args)
        {
            var p = Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            p.StandardOutput.ReadToEnd();
            p.StandardError.ReadToEnd();
            p.WaitForExit();
            if (p.ExitCode != 0) throw new InvalidOperationException(file + " failed");
        }

        public void Dispose()
        {
            try
            {
                if (!_process.HasExited)
                {
                    _process.Kill();
                    _process.WaitForExit(10000);
                }
            }
            catch (InvalidOperationException)
            {
            }
            try { Directory.Delete(_folder, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
        }
    }

    /// <summary>
    /// Shaped like a Customizer: a get-only Name beside its [Option] settings.
    /// </summary>
    public class PluginLikeOptions : IOptions
    {
        public string Name => "PluginLike";

        public int NotAnOption { get; set; } = 5;

        [Option("PluginLike.Station")]
        public string Station { get; set; } = "S1";

        [Option]
        public int PluginLikeRetries { get; set; } = 3;
    }

    public class DataLayerTests
    {
        public DataLayerTests()
        {
            TestDatabases.Use();
        }

        [Fact]
        public void OptionSavedThroughSysOptionsIsReadBackAfterRestart()
        {
            var opt = SysOptions.Instance;
            string address = "http://127.0.0.1:" + new Random().Next(1000, 9999) + "/api";
            opt.ApiAddress = address;
            opt.BrivenexSeconds = 42;
            opt.IsCalling = !opt.IsCalling;
            bool calling = opt.IsCalling;
            opt.Save();

            // A second SysOptions built the way the program builds it at start-up.
            var restarted = (SysOptions)Activator.CreateInstance(typeof(SysOptions), true);
            Assert.Equal(address, restarted.ApiAddress);
            Assert.Equal(42, restarted.BrivenexSeconds);
            Assert.Equal(calling, restarted.IsCalling);
        }

        [Fact]
        public void MeterListSeedsItsDefaultMeterInTheConfigDatabase()
        {
            var meter = MeterListBLL.Instance.Get(x => x.Model == "Default");
            Assert.NotNull(meter);
            Assert.Equal(2, meter.Id);
            Assert.True(meter.HexEnable);
            Assert.Equal("1,17", meter.LeftCount);
        }

        [Fact]
        public void WeighingRecordSavedThroughDataDbIsReadBack()
        {
            SaveAndReadBack(new WeightRecords());
        }

        [Fact]
        public void WeighingRecordSavedThroughDataDbIsReadBackOnMariaDb()
        {
            if (!MariaDbServer.Available) return;
            using (var server = new MariaDbServer())
            {
                var saved = new { DatabaseHelper.DbType, DatabaseHelper.DatabaseURL, DatabaseHelper.DatabasePort, DatabaseHelper.DatabaseName, DatabaseHelper.DatabaseUser, DatabaseHelper.DatabasePassword };
                try
                {
                    DatabaseHelper.DbType = DatabaseType.MySQL;
                    DatabaseHelper.DatabaseURL = "127.0.0.1";
                    DatabaseHelper.DatabasePort = server.Port.ToString();
                    DatabaseHelper.DatabaseName = "weighing_test";
                    DatabaseHelper.DatabaseUser = "root";
                    DatabaseHelper.DatabasePassword = string.Empty;
                    // The new database is created with its tables on first use.
                    SaveAndReadBack(new WeightRecords());
                }
                finally
                {
                    DatabaseHelper.DbType = saved.DbType;
                    DatabaseHelper.DatabaseURL = saved.DatabaseURL;
                    DatabaseHelper.DatabasePort = saved.DatabasePort;
                    DatabaseHelper.DatabaseName = saved.DatabaseName;
                    DatabaseHelper.DatabaseUser = saved.DatabaseUser;
                    DatabaseHelper.DatabasePassword = saved.DatabasePassword;
                }
            }
        }

        private static void SaveAndReadBack(WeightRecords bll)
        {
            string sn = DateTime.Now.ToString("yyyyMMddHHmmssfff");
            var record = new weight_informationEntity
            {
                serial_number = sn,
                car_number = "粤A" + sn.Substring(sn.Length - 5),
                gross_weight = 45000m,
                tare_weight = 14000m,
                net_weight = 31000m,
                is_upload = false,
                data_status = "complete",
                weighing_time = "2024-08-15 10:20:30",
            };
            Assert.Equal(1, bll.Save(record));

            var back = bll.Get(p => p.serial_number == sn && !p.is_upload);
            Assert.NotNull(back);
            Assert.Equal(record.car_number, back.car_number);
            Assert.Equal(31000m, back.net_weight);
            Assert.Equal("2024-08-15 10:20:30", back.weighing_time);

            // A changed field is written back through Save with the key.
            back.net_weight = 30500m;
            bll.Save(back, sn);
            Assert.Equal(30500m, bll.GetModel(sn).net_weight);

            // The JSON query path of GetPageList (Where rules → SQL with parameters).
            var page = new Pagination
            {
                page = 1,
                rows = 10,
                sidx = "serial_number",
                sord = "desc",
                queryJson = Json.ToJson(new[] { new Where { Logic = LogicEnum.And, Field = "car_number", Operator = OperatorEnum.Equal, Value = record.car_number } }),
            };
            bll.GetPageList(page);
            Assert.Equal(1, page.records);
        }

        [Fact]
        public void OptionsHelperLoadsOnlySettableOptionPropertiesLikeACustomizer()
        {
            var first = new PluginLikeOptions();
            Assert.True(first.Load() > 0);
            first.Station = "S9";
            first.PluginLikeRetries = 7;
            first.NotAnOption = 99;
            first.Save();

            var second = new PluginLikeOptions();
            second.Load();
            Assert.Equal("S9", second.Station);
            Assert.Equal(7, second.PluginLikeRetries);
            Assert.Equal(5, second.NotAnOption);
            Assert.Null(SystemSettingsBLL.Instance.GetByOption("Name"));
            Assert.Equal("S9", SystemSettingsBLL.Instance.GetByOption("PluginLike.Station").Value);
        }
    }
}
