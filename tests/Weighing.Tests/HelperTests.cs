/*
 * Checks the shared helpers: JSON writing and reading with the program's date format, lenient
 * conversion of database values, date parsing with a fallback, INI writing that keeps the file's
 * layout, menu rows built from PrivilegeButton attributes, and the language list. The menu test
 * needs TestDatabases.Use. The language test changes the process's current directory, and that
 * change stays in place for later tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
            // Without a format, dates are written as yyyy-MM-dd HH:mm:ss; a given format replaces
            // it, and Options.Indented adds line breaks.
            Assert.Equal("{\"Time\":\"2024-01-02 03:04:05\"}", obj.ToJson());
            Assert.Equal("{\"Time\":\"20240102030405\"}", Json.ToJson(obj, "yyyyMMddHHmmss"));
            Assert.Contains("\n", Json.ToJson(obj, Json.Options.Indented));
            // The round trip restores the exact DateTime because the value has no fractional
            // seconds.
            Assert.Equal(obj.Time, obj.ToJson().ToObject<Stamped>().Time);
            // Empty input gives null instead of an exception.
            Assert.Null("".ToObject<Stamped>());
        }

        [Fact]
        public void ConvertHelperReadsDatabaseValuesLeniently()
        {
            Assert.Equal(string.Empty, ConvertHelper.GetString(DBNull.Value));
            Assert.Equal(12.5, ConvertHelper.GetDouble(" 12.5"));
            // Leading spaces are accepted, but a unit suffix makes the whole value 0 rather than
            // 12.
            Assert.Equal(0, ConvertHelper.GetDouble("12吨"));
            Assert.Equal(3, ConvertHelper.GetInt("3"));
            // DBNull maps to each type's empty value: empty string, 0 or DateTime.MinValue.
            Assert.Equal(0, ConvertHelper.GetInt(DBNull.Value));
            Assert.Equal(DateTime.MinValue, ConvertHelper.GetDateTime(DBNull.Value));
            Assert.Equal(new DateTime(2024, 1, 2, 3, 4, 5), ConvertHelper.GetDateTime("2024-01-02 03:04:05"));
        }

        [Fact]
        public void StrToDateTimeReadsTheProgramsFormatsAndFallsBackToTheDefault()
        {
            var def = new DateTime(2017, 10, 1);
            // Compact yyyyMMddHHmmss and slashed dates are read; text that is neither, or null,
            // gives back the default.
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
                // The comment line and the blank line let the test check that writing keeps the
                // existing text and section order.
                File.WriteAllText(path, "; settings\n[Config]\nWebApiPort=7002\n\n[DB]\nType=MYSQL\n");
                var ini = new IniFile(path);
                // Written to "config" but read back from Config, so section names match without
                // regard to case, and the existing key is replaced where it stands.
                ini.Write("config", "WebApiPort", 7100);
                // IgnoreCase is a new key in an existing section and must land inside [Config],
                // before [DB].
                ini.Write("Config", "IgnoreCase", true);
                ini.Write("Main", "BeginTime", new DateTime(2024, 1, 2, 3, 4, 5));

                Assert.Equal(7100, ini.Read("Config", "WebApiPort", 7002));
                Assert.True(ini.Read("Config", "IgnoreCase", false));
                Assert.Equal(new DateTime(2024, 1, 2, 3, 4, 5), ini.Read("Main", "BeginTime", DateTime.MinValue));
                Assert.Equal("MYSQL", ini.Read("DB", "Type", ""));
                Assert.Equal("Weighing", ini.Read("Config", "ApiNamespace", "Weighing"));
                // A value that cannot be read as the default's type gives the default: MYSQL is
                // not an int, so 5 comes back.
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
        public void MenuRowsComeFromThePrivilegeButtonAttributes()
        {
            TestDatabases.Use();
            // InitMenu builds LeftMenu rows for buttons such as DataQuery and TopMenu rows for
            // modules under parent 0.
            Weighing.BLL.Sys_MenuBLL.Instance.InitMenu();
            var rows = Weighing.BLL.Sys_MenuBLL.Instance.GetList();
            Assert.Contains(rows, r => r.F_MenuType == "LeftMenu" && r.F_MenuCode == nameof(PrivilegeButton.DataQuery) && r.F_MenuName == "数据查询");
            Assert.Contains(rows, r => r.F_MenuType == "TopMenu" && r.F_Id == "SystemModule" && r.F_ParentId == "0");
            // Each start rebuilds its own rows: the next one adds none.
            Weighing.BLL.Sys_MenuBLL.Instance.InitMenu();
            Assert.Equal(rows.Count, Weighing.BLL.Sys_MenuBLL.Instance.GetList().Count);
        }

        [Fact]
        public void LanguageListNamesTheSystemLanguageFiles()
        {
            // GetLangList is called with the current directory set to the test output folder,
            // where the system language files are expected.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            Assert.Contains("zh-CN", MultiLanguage.Instance.GetLangList().Select(l => l.Key));
        }
    }
}
