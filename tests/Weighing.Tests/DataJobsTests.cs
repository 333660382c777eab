using System;
using System.Collections.Generic;
using System.Linq;
using Weighing.BLL;
using Weighing.Entity;
using Xunit;

namespace Weighing.Tests
{
    /// <summary>Jobs that ran into the data layer: `?` placeholders, the T-SQL privilege table, columns read under other names.</summary>
    public class DataJobsTests
    {
        public DataJobsTests()
        {
            TestDatabases.Use();
        }

        [Fact]
        public void FieldFormulaIsComputedAtTheSecondWeigh()
        {
            // The formula is set on the 静态称量 copy of the field table, which CalculateFormula reads (ExistPoundType binds a `?`).
            new DatabaseVer().ExecSql();
            FieldDefinitionBLL.Instance.CopyDefinition(PoundTypes.None, PoundTypes.静态称量);
            try
            {
                var money = FieldDefinitionBLL.Instance.GetAll(PoundTypes.静态称量).Single(f => f.FieldName == "money");
                money.is_UsingFormula = true;
                money.Formula = "[net_weight]*[price]/1000";
                FieldDefinitionBLL.Instance.Update(money, PoundTypes.静态称量);
                using (var main = MainWindowTests.Open(out var meter))
                {
                    var plate = "粤F" + DateTime.Now.ToString("HHmmss");
                    main.SetFieldText(MainForm.FieldCarNumber, plate);
                    MainWindowTests.Send(meter, 25000, SysOptions.Instance.StableMinTimes + 1);
                    Assert.True(main.Wighing());
                    MainWindowTests.Send(meter, 0, 3);
                    main.SetFieldText(MainForm.FieldCarNumber, plate);
                    main.SetFieldText("price", "25");
                    MainWindowTests.Send(meter, 9000, SysOptions.Instance.StableMinTimes + 1);
                    Assert.True(main.Wighing());
                    Assert.Equal(400m, weight_informationBLL.Instance.GetModelByNo(main.LastSerialNumber).money);
                }
            }
            finally
            {
                FieldDefinitionBLL.Instance.DeleteDefinition(PoundTypes.静态称量);
            }
        }

        [Fact]
        public void ButtonsTheDongleEditionGivesAreTheUsersPrivileges()
        {
            // As DogVer.PrivilegeData does for a dongle edition: the edition's manage buttons, and the user's button rows.
            var kept = UserLoginManager.ManageButtonString;
            UserLoginManager.ManageButtonString = new List<string> { nameof(PrivilegeButton.EditWeighData), nameof(PrivilegeButton.SystemSettings), nameof(PrivilegeButton.UserManage) };
            try
            {
                var user = new UsersEntity { UserID = Guid.NewGuid().ToString(), UserName = "op" + Guid.NewGuid().ToString("N").Substring(0, 6), Password = LicenseManage.Encode("1") };
                UsersBLL.Instance.Save(user, null);
                foreach (var code in new[] { nameof(PrivilegeButton.EditWeighData), nameof(PrivilegeButton.SystemSettings), nameof(PrivilegeButton.ExportData) })
                {
                    FunctionButtonBLL.Instance.Save(new FunctionButtonEntity { FunctionCode = code, UserId = user.UserID });
                }
                Assert.NotNull(LoginForm.Login(user.UserName, "1"));
                Assert.True(UserPrivilegesHelper.CheckCurrentPrivilege(nameof(PrivilegeButton.EditWeighData), false));
                Assert.True(UserPrivilegesHelper.CheckCurrentPrivilege(nameof(PrivilegeButton.SystemSettings), false));
                Assert.False(UserPrivilegesHelper.CheckCurrentPrivilege(nameof(PrivilegeButton.ExportData), false)); // not in the edition
                Assert.False(UserPrivilegesHelper.CheckCurrentPrivilege(nameof(PrivilegeButton.UserManage), false)); // not the user's

                MariaDbServer.Run(() =>
                {
                    var buttons = (FunctionButtonBLL)Activator.CreateInstance(typeof(FunctionButtonBLL), true);
                    buttons.Save(new FunctionButtonEntity { FunctionCode = nameof(PrivilegeButton.UserManage), UserId = user.UserID });
                    Assert.Equal(new[] { nameof(PrivilegeButton.UserManage) }, buttons.GetUserButtons(user.UserID));
                });
            }
            finally
            {
                UserLoginManager.ManageButtonString = kept;
                UserPrivilegesHelper.RefreshCurrent();
            }
        }
    }
}
