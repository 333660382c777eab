/*
 * Runs data-layer paths end to end against the test database and reads each result back through
 * the BLL: a field formula computed when the main window completes a ticket, privileges taken from
 * an edition list and a user's button rows, a plan report stored on the plan's open ticket, the
 * reset of failed car-plan uploads, and a balance report summed from a closing. Each test saves
 * its own rows under fresh keys made from GUID pieces or the time of day. Two tests repeat part of
 * their steps inside MariaDbServer.Run with a newly created BLL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Weighing.BLL;
using Weighing.Entity;
using Xunit;

namespace Weighing.Tests
{
    /// <summary>Jobs that ran into the data layer: `?` placeholders, the T-SQL privilege table, columns read under other names,
    /// columns the given SQL writes.</summary>
    public class DataJobsTests
    {
        public DataJobsTests()
        {
            // xUnit builds a new instance for each test, so TestDatabases.Use runs before every
            // test.
            TestDatabases.Use();
        }

        [Fact]
        public void FieldFormulaIsComputedAtTheSecondWeigh()
        {
            // The formula is set on the 静态称量 copy of the field table, which CalculateFormula reads (ExistPoundType binds a `?`).
            new DatabaseVer().ExecSql();
            // The formula is set only on the 静态称量 copy, and the finally block deletes that copy so
            // later tests see no formula.
            FieldDefinitionBLL.Instance.CopyDefinition(PoundTypes.None, PoundTypes.静态称量);
            try
            {
                var money = FieldDefinitionBLL.Instance.GetAll(PoundTypes.静态称量).Single(f => f.FieldName == "money");
                money.is_UsingFormula = true;
                money.Formula = "[net_weight]*[price]/1000";
                FieldDefinitionBLL.Instance.Update(money, PoundTypes.静态称量);
                using (new ServicesTests.KeptOptions())
                using (var main = MainWindowTests.Open(out var meter))
                {
                    SysOptions.Instance.LaneNum = "F";   // serials of its own lane: the other tests' serials do not count
                    var plate = "粤F" + DateTime.Now.ToString("HHmmss");
                    main.SetFieldText(MainForm.FieldCarNumber, plate);
                    // The gross weight is sent StableMinTimes + 1 times before Wighing is asked to
                    // weigh, and the three zero readings after it are the truck driving off
                    // between the weighs.
                    MainWindowTests.Send(meter, 25000, SysOptions.Instance.StableMinTimes + 1);
                    Assert.True(main.Wighing());
                    MainWindowTests.Send(meter, 0, 3);
                    main.SetFieldText(MainForm.FieldCarNumber, plate);
                    // Gross 25000 and tare 9000 give a net of 16000, and with this price the
                    // formula gives 16000 * 25 / 1000 = 400.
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
            // Only codes that are both in this list and in the user's rows pass, which leaves
            // EditWeighData and SystemSettings.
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
                    // Passing true lets Activator use a non-public constructor. The assertion
                    // expects this instance to return only the row it saved here and none of the
                    // three saved through Instance.
                    var buttons = (FunctionButtonBLL)Activator.CreateInstance(typeof(FunctionButtonBLL), true);
                    buttons.Save(new FunctionButtonEntity { FunctionCode = nameof(PrivilegeButton.UserManage), UserId = user.UserID });
                    Assert.Equal(new[] { nameof(PrivilegeButton.UserManage) }, buttons.GetUserButtons(user.UserID));
                });
            }
            finally
            {
                // ManageButtonString is static and shared by every test, so it is put back even
                // when an assertion failed.
                UserLoginManager.ManageButtonString = kept;
                UserPrivilegesHelper.RefreshCurrent();
            }
        }

        [Fact]
        public void ReportedQuantityIsStoredOnTheOpenTicketOfThePlan()
        {
            var plan = "P" + Guid.NewGuid().ToString("N").Substring(0, 10);
            // The open ticket carries the plan id in car_serial. GetUndoneByPlanId finds it by
            // that id, and the 12.5 from ReportInfo is expected on it.
            weight_informationBLL.Instance.Save(new weight_informationEntity { serial_number = "S" + plan, car_number = "粤G12345", car_serial = plan, data_status = "unfinished", create_time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") });

            var resp = PkyBLL.Instance.ReportInfo(Json.ToJson(new { planId = plan, carNumber = "粤G12345", completedQuantity = 12.5m }));
            Assert.Equal(200, resp.code);
            Assert.Equal(12.5m, weight_informationBLL.Instance.GetUndoneByPlanId(plan).completed_quantity);
        }

        [Fact]
        public void PlanPassPutsFailedPlanUploadsBack()
        {
            // EnergyDeptIoT_Upload's plan pass first resets the car plans whose upload failed (state 2) to 1 (ResetErrorZcUploadState); a refused one stays.
            var failed = "PL" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var refused = "PL" + Guid.NewGuid().ToString("N").Substring(0, 8);
            car_planBLL.Instance.Save(new car_planEntity { KeyId = failed, id = failed, car_number = "蒙K80002", state = 2 }, failed);
            car_planBLL.Instance.Save(new car_planEntity { KeyId = refused, id = refused, car_number = "蒙K80003", state = 3 }, refused);
            // (called itself: the customizer's pass runs it at most every 5 minutes, and an earlier test may have run it)
            Assert.True(car_planBLL.Instance.ResetErrorZcUploadState() >= 1);
            // The count above is bounded only from below because state-2 plans left by other tests
            // are reset in the same call, so the effect is checked on the two plans themselves.
            Assert.Equal(1, car_planBLL.Instance.GetPlanById(failed).state);
            Assert.Equal(3, car_planBLL.Instance.GetPlanById(refused).state);
        }

        [Fact]
        public void BalanceReportAddsTheTransactionsSinceTheLastClosing()
        {
            // The same rows and report are checked first through BalanceBLL.Instance and then
            // through a new BalanceBLL inside MariaDbServer.Run.
            void Check(BalanceBLL bll)
            {
                // The report is filtered by a customer name built from this fresh code, which
                // keeps other runs' rows out of the single result row.
                var cust = "C" + Guid.NewGuid().ToString("N").Substring(0, 8);
                var closed = Utils.GetTimestamp(new DateTime(2001, 1, 1));
                bll.Save(new BalanceEntity { balance_number = "20010101", balance_time = new DateTime(2001, 1, 1), timestamp = closed });
                bll.Execute("INSERT INTO t_info_balance_data (cust_name, cust_code, amount, timestamp) VALUES (@0, @1, 100, @2)", "客户" + cust, cust, closed);
                // recharge 50, sale 30; a cancelled sale, and transactions before the closing or after the report's end, do not count
                foreach (var t in new[] { new[] { 2, 50, 1, 60 }, new[] { 1, 30, 1, 120 }, new[] { 1, 20, 3, 180 }, new[] { 2, 900, 1, -60 }, new[] { 2, 900, 1, 2 * 86400 } })
                {
                    // Each array is tr_type, tr_amount, opera_type and seconds after the closing.
                    // All rows share one tr_end_time, so only the timestamp keeps the -60 row and
                    // the row two days later out of the window.
                    bll.Execute("INSERT INTO t_info_transaction (cust_name, cust_number, tr_type, tr_amount, opera_type, state, tr_end_time, timestamp) VALUES (@0, @1, @2, @3, @4, 1, '2001-01-01 10:00:00', @5)",
                        "客户" + cust, cust, t[0], t[1], t[2], closed + t[3]);
                }
                var row = bll.GetBalance(closed.ToString(), "2001-01-02 00:00:00", "客户" + cust).Rows.Cast<System.Data.DataRow>().Single();
                Assert.Equal(cust, row["cust_number"]);
                // Traced: the opening 100 plus the recharge of 50 minus the sale of 30 gives a
                // remain of 120, and the cancelled 20 is not subtracted.
                Assert.Equal(new[] { 50m, 30m, 120m }, new[] { "recharge", "sale_amount", "remain" }.Select(c => Convert.ToDecimal(row[c])));
            }
            Check(BalanceBLL.Instance);
            MariaDbServer.Run(() => Check(new BalanceBLL()));
        }
    }
}
