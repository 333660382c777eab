using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Xunit;

namespace Weighing.Tests
{
    public class HelperTests
    {
        private class Stamped
        {
            public DateTime Time { get; set; }
        }

        [Fact]
        public void JsonWritesDatesInTheProgramFormatUnlessAFormatIsGiven()
        {
            var obj = new Stamped { Time = new DateTime(2024, 1, 2, 3, 4, 5) };
            Assert.Equal("{\"Time\":\"2024-01-02 03:04:05\"}", obj.ToJson());
            Assert.Equal("{\"Time\":\"20240102030405\"}", Json.ToJson(obj, "yyyyMMddHHmmss"));
            Assert.Contains("\n", Json.ToJson(obj, Json.Options.Indented));
            Assert.Equal(obj.Time, obj.ToJson().ToObject<Stamped>().Time);
            Assert.Null("".ToObject<Stamped>());
        }

        [Fact]
        public void JsonExtHonoursItsFlagsAndUnwrapsDoublyEncodedReplies()
        {
            var obj = new Dictionary<string, object> { ["a"] = null, ["t"] = new DateTime(2024, 1, 2) };
            Assert.Equal("{\"t\":\"2024-01-02\"}", obj.SerializeObject(dateFormat: "yyyy-MM-dd", ignoreNull: true));
            Assert.Contains("\n", obj.SerializeObject(true));
            var twice = JsonConvert.SerializeObject(JsonConvert.SerializeObject(new Stamped { Time = new DateTime(2024, 1, 2) }));
            Assert.Equal(new DateTime(2024, 1, 2), JsonExt.DeserializeTwoObject<Stamped>(twice).Time);
        }

        [Fact]
        public void DynamicLinqConditionsCombineOverOneParameter()
        {
            // DownloadData.10 builds the pending-recharge filter this way for the data layer.
            var where = DynamicLinqHelper.True<Stamped>().And(s => s.Time.Year == 2024).And(s => s.Time.Month == 1);
            Assert.Single(where.Parameters);
            Assert.DoesNotContain("True", where.Body.ToString());
            var f = where.Compile();
            Assert.True(f(new Stamped { Time = new DateTime(2024, 1, 5) }));
            Assert.False(f(new Stamped { Time = new DateTime(2024, 2, 5) }));
        }

        [Fact]
        public void ConvertHelperReadsDatabaseValuesLeniently()
        {
            Assert.Equal(string.Empty, ConvertHelper.GetString(DBNull.Value));
            Assert.Equal(12.5, ConvertHelper.GetDouble(" 12.5"));
            Assert.Equal(0, ConvertHelper.GetDouble("12吨"));
            Assert.Equal(3, ConvertHelper.GetInt("3"));
            Assert.Equal(0, ConvertHelper.GetInt(DBNull.Value));
            Assert.Equal(DateTime.MinValue, ConvertHelper.GetDateTime(DBNull.Value));
            Assert.Equal(new DateTime(2024, 1, 2, 3, 4, 5), ConvertHelper.GetDateTime("2024-01-02 03:04:05"));
        }

        [Fact]
        public void StrToDateTimeReadsTheProgramsFormatsAndFallsBackToTheDefault()
        {
            var def = new DateTime(2017, 10, 1);
            Assert.Equal(new DateTime(2024, 1, 2, 3, 4, 5), Utils.StrToDateTime("20240102030405", def));
            Assert.Equal(new DateTime(2024, 1, 2), Utils.StrToDateTime("2024/01/02", def));
            Assert.Equal(def, Utils.StrToDateTime("v1.2", def));
            Assert.Equal(def, Utils.StrToDateTime(null, def));
        }

        [Fact]
        public void IniFileWritesKeysInPlaceAndReadsThemTyped()
        {
            var path = Path.Combine(Path.GetTempPath(), "helpers-" + Guid.NewGuid().ToString("N") + ".ini");
            try
            {
                File.WriteAllText(path, "; settings\n[Config]\nWebApiPort=7002\n\n[DB]\nType=MYSQL\n");
                var ini = new IniFile(path);
                ini.Write("config", "WebApiPort", 7100);
                ini.Write("Config", "IgnoreCase", true);
                ini.Write("Main", "BeginTime", new DateTime(2024, 1, 2, 3, 4, 5));

                Assert.Equal(7100, ini.Read("Config", "WebApiPort", 7002));
                Assert.True(ini.Read("Config", "IgnoreCase", false));
                Assert.Equal(new DateTime(2024, 1, 2, 3, 4, 5), ini.Read("Main", "BeginTime", DateTime.MinValue));
                Assert.Equal("MYSQL", ini.Read("DB", "Type", ""));
                Assert.Equal("Weighing", ini.Read("Config", "ApiNamespace", "Weighing"));
                Assert.Equal(5, ini.Read("DB", "Type", 5));
                var text = File.ReadAllText(path);
                Assert.StartsWith("; settings", text);
                Assert.True(text.IndexOf("IgnoreCase") < text.IndexOf("[DB]"));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void FileHelperMatchesCharacterSetsInThePattern()
        {
            // DeviceControlAPI looks pictures up as serialNumber + "[0-5].jpg".
            var dir = Path.Combine(Path.GetTempPath(), "helpers-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                foreach (var name in new[] { "SN1.jpg", "SN7.jpg", "SN_1.jpg", "SN1.png" })
                    File.WriteAllText(Path.Combine(dir, name), "");
                var files = FileHelper.GetFiles(dir, "SN[0-5].jpg", SearchOption.TopDirectoryOnly);
                Assert.Equal(new[] { Path.Combine(dir, "SN1.jpg") }, files);
                Assert.Empty(FileHelper.GetFiles(Path.Combine(dir, "missing"), "*", SearchOption.TopDirectoryOnly));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void MenuRowsComeFromThePrivilegeButtonAttributes()
        {
            TestDatabases.Use();
            Weighing.BLL.Sys_MenuBLL.Instance.InitMenu();
            var rows = Weighing.BLL.Sys_MenuBLL.Instance.GetList();
            Assert.Contains(rows, r => r.F_MenuType == "LeftMenu" && r.F_MenuCode == nameof(PrivilegeButton.DataQuery) && r.F_MenuName == "数据查询");
            Assert.Contains(rows, r => r.F_MenuType == "TopMenu" && r.F_Id == "SystemModule" && r.F_ParentId == "0");
        }

        [Fact]
        public void LicenseManageEncodingRoundTripsAndHashesWithSha256()
        {
            var stored = LicenseManage.Encode("1");
            Assert.NotEqual("1", stored);
            Assert.Equal("1", LicenseManage.Decode(stored));
            Assert.Equal("x", LicenseManage.DESDeCode(LicenseManage.DESEnCode("x")));
            Assert.Equal("ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad", LicenseManage.SHA256("abc"));
        }
    }
}
