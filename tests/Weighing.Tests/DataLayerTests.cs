/*
 * Sets up the databases the tests run against and checks the data layer through them. A static
 * constructor writes a settings file in a new temporary folder that selects SQLite, then loads it
 * through DatabaseHelper; every test class calls TestDatabases.Use first so this happens before
 * any BLL or option is used. MariaDbServer starts a throwaway MariaDB daemon on a free loopback
 * port when it is installed, and its Run points DatabaseHelper at that server for one body and
 * restores the previous settings afterwards. DataLayerTests then round-trip records, query
 * conditions, customizer and system options, field definitions, gate records, exported settings
 * and printer settings through the BLL singletons.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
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
        /// <summary>
        /// A fresh folder named with a new GUID, so files from earlier runs or other processes are
        /// never reused; it is created once per application domain.
        /// </summary>
        public static readonly string Folder;

        /// <summary>
        /// The static constructor runs once, before the first use of any static member, so the
        /// settings are loaded exactly once however many test classes call Use.
        /// </summary>
        static TestDatabases()
        {
            Folder = Path.Combine(Path.GetTempPath(), "weighing-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            string ini = Path.Combine(Folder, "Weighing.ini");
            // Only the [DB] section is written, choosing SQLite with one file for data and a
            // separate one for configuration.
            File.WriteAllText(ini, "[DB]\nDbType=SQLite\nDbPath=data.db\nConfigPath=config.db\n");
            // The settings must be loaded before any BLL singleton is created.
            DatabaseHelper.Load(ini);
        }

        /// <summary>
        /// The body is empty: calling it forces the static constructor to run, which is all the
        /// callers need.
        /// </summary>
        public static void Use()
        {
        }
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

        /// <summary>
        /// Both the daemon and the install script must exist; when either is missing, Run skips its
        /// body and the MariaDB test passes without touching MySQL.
        /// </summary>
        public static bool Available => File.Exists(Daemon) && File.Exists("/usr/bin/mariadb-install-db");

        public MariaDbServer()
        {
            _folder = Path.Combine(Path.GetTempPath(), "weighing-mariadb-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_folder);
            string data = Path.Combine(_folder, "data");
            // Creates the system tables in a private data folder; Run throws if the script exits
            // with a non-zero code.
            Run("/usr/bin/mariadb-install-db", $"--no-defaults --datadir={data} --user=root --auth-root-authentication-method=normal --skip-test-db");
            // Binding to port 0 makes the system pick a free port; the port is read and the
            // listener stopped so the daemon can bind to it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // The socket, pid file and data all live in the private folder and only loopback is
            // bound. Skipping grant tables lets root connect with no password, and lower-case
            // table names make table lookups case-insensitive.
            _process = Process.Start(new ProcessStartInfo(Daemon,
                $"--no-defaults --datadir={data} --socket={_folder}/sock --port={Port} --bind-address=127.0.0.1 --user=root --skip-grant-tables --lower-case-table-names=1 --pid-file={_folder}/pid")
            { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            // Both redirected streams are read asynchronously so the daemon's output keeps
            // draining and it cannot stall on a full pipe.
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();
            // Polls up to 300 times, 100 ms apart, for about 30 seconds. The first successful TCP
            // connect returns from the constructor; a refused connect means the server is not
            // listening yet.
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
            // Reached only when none of the 300 connection attempts succeeded.
            throw new InvalidOperationException("MariaDB did not start");
        }

        /// <summary>Runs body with the data database on a new server (MySQL settings), putting the settings back after.</summary>
        public static void Run(Action body)
        {
            // Returns without calling body when MariaDB is not installed.
            if (!Available) return;
            using (var server = new MariaDbServer())
            {
                // An anonymous-type snapshot of the six connection settings, so the finally block
                // can put the SQLite configuration back even if body throws.
                var saved = new { DatabaseHelper.DbType, DatabaseHelper.DatabaseURL, DatabaseHelper.DatabasePort, DatabaseHelper.DatabaseName, DatabaseHelper.DatabaseUser, DatabaseHelper.DatabasePassword };
                try
                {
                    DatabaseHelper.DbType = DatabaseType.MySQL;
                    DatabaseHelper.DatabaseURL = "127.0.0.1";
                    DatabaseHelper.DatabasePort = server.Port.ToString();
                    DatabaseHelper.DatabaseName = "weighing_test";
                    DatabaseHelper.DatabaseUser = "root";
                    // Matches the server started with grant tables skipped.
                    DatabaseHelper.DatabasePassword = string.Empty;
                    body();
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

        /// <summary>
        /// Runs a helper program to completion, draining both output streams, and turns a non-zero
        /// exit code into an exception.
        /// </summary>
        private static void Run(string file, string args)
        {
            var p = Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            p.StandardOutput.ReadToEnd();
            p.StandardError.ReadToEnd();
            p.WaitForExit();
            if (p.ExitCode != 0) throw new InvalidOperationException(file + " failed");
        }

        /// <summary>
        /// Kills the daemon if it is still running and waits up to 10 seconds for it to exit.
        /// Errors from the process or from deleting the folder are swallowed, so disposal never
        /// throws.
        /// </summary>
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
    /// A customizer with its own settings; the Customizer constructor loads them.
    /// </summary>
    public class OptionsTestCustomizer : global::Customize.Customizer
    {
        /// <summary>
        /// Has no Option attribute, so Save does not store it and a new instance starts again at 5.
        /// </summary>
        public int NotAnOption { get; set; } = 5;

        /// <summary>
        /// Stored under the explicit key given in the attribute, which the test reads back
        /// directly.
        /// </summary>
        [Option("OptionsTestCustomizer.Station")]
        public string Station { get; set; } = "S1";

        /// <summary>
        /// Marked with Option but given no explicit key.
        /// </summary>
        [Option]
        public int OptionsTestRetries { get; set; } = 3;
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
            // the options are put back afterwards: IsCalling (叫号) left on would let later tests match only called plans
            using var kept = new ServicesTests.KeptOptions();
            var opt = SysOptions.Instance;
            // A random port between 1000 and 9998 makes it unlikely that a value left by an
            // earlier run matches by chance.
            string address = "http://127.0.0.1:" + new Random().Next(1000, 9999) + "/api";
            opt.ApiAddress = address;
            opt.BrivenexSeconds = 42;
            // Flipping the value ensures that the saved value differs from whatever was stored
            // before.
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
            // These values are those of the seeded default meter row.
            Assert.Equal(2, meter.Id);
            Assert.True(meter.HexEnable);
            Assert.Equal("1,17", meter.LeftCount);
        }

        [Fact]
        public void WeighingRecordSavedThroughWeightInformationBllIsReadBack()
        {
            SaveAndReadBack(weight_informationBLL.Instance);
        }

        [Fact]
        public void WeighingRecordSavedThroughWeightInformationBllIsReadBackOnMariaDb()
        {
            // The new database is created with its tables on first use. The singleton is bound
            // to the SQLite settings, so a second weight_informationBLL is made for MariaDB.
            MariaDbServer.Run(() => SaveAndReadBack((weight_informationBLL)Activator.CreateInstance(typeof(weight_informationBLL), true)));
        }

        private static void SaveAndReadBack(weight_informationBLL bll)
        {
            // "D" plus 12 hex characters. The plate takes the last five of them, so each run uses
            // its own plate and the plate query below finds exactly one record.
            string sn = "D" + Guid.NewGuid().ToString("N").Substring(0, 12);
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
            // Save without a key inserts the record and returns the number of affected rows, 1
            // here.
            Assert.Equal(1, bll.Save(record));

            var back = bll.GetModelByNo(sn);
            Assert.NotNull(back);
            Assert.Equal(record.car_number, back.car_number);
            Assert.Equal(31000m, back.net_weight);
            Assert.Equal("2024-08-15 10:20:30", back.weighing_time);

            // A changed field is written back through Save with the key.
            back.net_weight = 30500m;
            // Passing the serial number as key makes Save update the existing row instead of
            // inserting a new one.
            bll.Save(back, sn);
            Assert.Equal(30500m, bll.GetModelByNo(sn).net_weight);

            // The plate query: Where rules as JSON → GetPageList → SQL with parameters and paging.
            var result = bll.GetCarNum(record.car_number, 10);
            var page = (Pagination)result.Data;
            // One record, because the plate was made unique for this run.
            Assert.Equal(1, page.records);

            // Lambda conditions of Update/Delete (bool member, negation, &&, a captured value).
            string car = record.car_number;
            // Exactly one row matches before the update. Afterwards is_upload is true, so the same
            // condition matches nothing, which the next two lines check.
            Assert.Equal(1, bll.Update(new Dictionary<string, object> { { "is_upload", true } }, p => p.car_number == car && !p.is_upload));
            Assert.True(bll.GetModelByNo(sn).is_upload);
            Assert.Empty(bll.GetList(p => p.car_number == car && !p.is_upload));
            Assert.Equal(1, bll.Delete(p => p.serial_number == sn));
            Assert.Null(bll.GetModelByNo(sn));
        }

        [Fact]
        public void QueryConditionsGiveSqlTheDatabaseRuns()
        {
            TestDatabases.Use();
            var bll = weight_informationBLL.Instance;
            string sn = "Q" + Guid.NewGuid().ToString("N").Substring(0, 12);
            bll.Save(new weight_informationEntity { serial_number = sn, car_number = "粤Q" + sn.Substring(sn.Length - 5), data_status = "complete", weighing_time = "2024-08-15 10:20:30" });

            // The field-list search writes the WHERE keyword itself, before conditions that each
            // begin with their logic word.
            var search = typeof(DBService<weight_informationEntity>).GetMethod("SearchSql", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic,
                null, new[] { typeof(ICollection<string>), typeof(List<Where>), typeof(List<OrderBy>) }, null);
            // SearchSql is non-public and is invoked by reflection; the null order list means no
            // ORDER BY is given.
            var sql = (Sql)search.Invoke(bll, new object[] { new List<string> { "serial_number", "car_number" }, new List<Where> { new Where { Field = "serial_number", Value = sn } }, null });
            // Running the generated SQL proves that the WHERE keyword and the logic words combine
            // into valid SQL that returns only the saved row.
            var row = Assert.Single(bll.GetDataTable(sql.SQL, sql.Arguments).Rows.Cast<System.Data.DataRow>());
            Assert.Equal(sn, row["serial_number"]);

            // A Between range is the text "from,to"; a date read from the query JSON is no range
            // and is refused before any SQL is run.
            var page = new Pagination { sidx = "serial_number", queryJson = Json.ToJson(new List<Where> {
                new Where { Field = "weighing_time", Operator = OperatorEnum.Between, Value = "2024-08-15 00:00:00,2024-08-15 23:59:59" },
                new Where { Field = "serial_number", Value = sn } }) };
            Assert.Equal(1, ((Pagination)bll.GetPageList(page)).records);
            // A single ISO date with no comma cannot be split into a from and to pair.
            page.queryJson = "[{\"Field\":\"weighing_time\",\"Operator\":" + (int)OperatorEnum.Between + ",\"Value\":\"2024-08-15T00:00:00\"}]";
            // The exception is thrown while the SQL is being built, so no query reaches the
            // database.
            Assert.Equal("操作值格式错误,无法拼接sql", Assert.ThrowsAny<Exception>(() => bll.GetPageList(page)).Message);
        }

        [Fact]
        public void CustomizerConstructorLoadsItsSavedOptions()
        {
            // Customizer is disposable; Save on the first instance writes its option-marked
            // properties to the settings table.
            using (var first = new OptionsTestCustomizer())
            {
                first.Station = "S9";
                first.OptionsTestRetries = 7;
                first.NotAnOption = 99;
                first.Save();
            }

            // The constructor reads the saved options: Station and OptionsTestRetries come back
            // changed, while NotAnOption returns to its default.
            using (var second = new OptionsTestCustomizer())
            {
                Assert.Equal("S9", second.Station);
                Assert.Equal(7, second.OptionsTestRetries);
                Assert.Equal(5, second.NotAnOption);
            }
            Assert.Null(SystemSettingsBLL.Instance.GetByOption("NotAnOption"));
            Assert.Equal("S9", SystemSettingsBLL.Instance.GetByOption("OptionsTestCustomizer.Station").Value);
        }

        [Fact]
        public void MainWindowFieldTableComesFromFieldDefinitionRows()
        {
            // The program's start checks seed field_definition from weight_information's columns
            // and make the per-type copies; a plug-in then shows one more field.
            new DatabaseVer().ExecSql();
            // Marks variety as displayed in addition to the seeded defaults.
            FieldDefinitionBLL.Instance.SetDisplay(new[] { "variety" });

            var shown = FieldDefinitionBLL.Instance.GetList(PoundTypes.None, false).Select(d => d.FieldName).ToList();
            Assert.Contains("car_number", shown);
            Assert.Contains("variety", shown);
            Assert.DoesNotContain("remarks", shown);
            // A pound type without its own grid layout gets the default one.
            Assert.Equal(ShowFieldsViewBLL.Instance.GetShowFields(PoundTypes.不过磅), ShowFieldsViewBLL.Instance.GetShowFields(PoundTypes.A));
        }

        [Fact]
        public void GateRecordWaitingForUploadIsListedUntilItsStatusIsSet()
        {
            // The millisecond timestamp keeps this serial number apart from those of other runs.
            string sn = "EG" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
            EntranceGuardInfoBLL.Instance.Save(new EntranceGuardInfoEntity { serial_number = sn, in_carnumber = "粤A12345", upload_status = 0, create_time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") });
            // A record with upload_status 0 is listed as waiting for upload.
            Assert.Contains(EntranceGuardInfoBLL.Instance.GetUploadList(), e => e.serial_number == sn);

            // UpdateStatus returns 1 affected row, and the record then drops out of the waiting
            // list.
            Assert.Equal(1, EntranceGuardInfoBLL.Instance.UpdateStatus(sn, 1));
            Assert.DoesNotContain(EntranceGuardInfoBLL.Instance.GetUploadList(), e => e.serial_number == sn);
        }

        [Fact]
        public void SettingsExportedAsJsonImportBack()
        {
            var opt = SysOptions.Instance;
            opt.SignCode = "before";
            opt.Save();
            // The export captures "before"; the later save to "changed" is what the import must
            // undo.
            string json = SystemSettingsBLL.Instance.Export();
            opt.SignCode = "changed";
            opt.Save();

            // Import returns the number of settings written, so a positive count means at least
            // one row was restored.
            Assert.True(SystemSettingsBLL.Instance.Import(json) > 0);
            Assert.Equal("before", SystemSettingsBLL.Instance.GetByOption("SignCode").Value);
        }

        [Fact]
        public void PrinterSettingsAreSavedToTheOptionsAndReadBack()
        {
            var printers = PrinterSettingsBLL.Instance;
            printers.UpdateSettings(new PrinterSettings { WeighingRoomPrinter = "磅房打印机", Direction1Rpt = "出厂单.frx", EnabledMode = MorePrinterMode.Direction });
            // The WeighingRoomPrinter property is stored under the option name
            // WeighingRoomPrinterName.
            Assert.Equal("磅房打印机", SystemSettingsBLL.Instance.GetByOption("WeighingRoomPrinterName").Value);
            var back = printers.GetSettings();
            Assert.Equal("磅房打印机", back.WeighingRoomPrinter);
            Assert.Equal("出厂单.frx", back.Direction1Rpt);
            Assert.Equal(MorePrinterMode.Direction, back.EnabledMode);
            // the other tests print with no printer set
            printers.UpdateSettings(new PrinterSettings());
        }
    }
}
