using Xunit;

namespace Weighing.Tests
{
    public class HelperTests
    {
        [Fact]
        public void MenuRowsComeFromThePrivilegeButtonAttributes()
        {
            TestDatabases.Use();
            Weighing.BLL.Sys_MenuBLL.Instance.InitMenu();
            var rows = Weighing.BLL.Sys_MenuBLL.Instance.GetList();
            Assert.Contains(rows, r => r.F_MenuType == "LeftMenu" && r.F_MenuCode == nameof(PrivilegeButton.DataQuery) && r.F_MenuName == "数据查询");
            Assert.Contains(rows, r => r.F_MenuType == "TopMenu" && r.F_Id == "SystemModule" && r.F_ParentId == "0");
        }
    }
}
