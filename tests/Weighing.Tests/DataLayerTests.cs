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

    /// <summary>
    /// The weighing table through the first commit's DataDB/DBService code (weight_informationBLL
    /// itself is not in the build yet).
    /// </summary>
    public class WeightRecords : DataDB<weight_informationEntity>
    {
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
            var bll = new WeightRecords();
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
    }
}
