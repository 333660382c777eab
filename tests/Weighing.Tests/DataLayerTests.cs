using System;
using System.IO;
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
    }
}
