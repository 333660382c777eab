/*
 * Seeds the role and function-button tables so the database holds every role the weighing program
 * expects and one button row for each PrivilegeButton property. AddPrivilegeData runs the role
 * step, then the button step. The role step first renames the administrator and driver rows
 * between English and Chinese to match the configured language, then inserts any listed role name
 * that is still missing. The button step inserts a row for each public PrivilegeButton property
 * that has no matching row. Existing rows are never deleted, so a second call with nothing changed
 * inserts nothing.
 */
using ArxOne.MrAdvice.Advice;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Weighing.BLL;
using Weighing.Entity;

namespace Weighing
{
    public class PrivilegeData
    {
        public PrivilegeData()
        {

        }

        /// <summary>
        /// 添加权限，按钮表的数据
        /// </summary>
        public void AddPrivilegeData()
        {
            AddRolePrivilegeData();
            AddButtonData();

        }

        /// <summary>
        /// 添加角色数据
        /// </summary>
        private void AddRolePrivilegeData()
        {
            string tmpNames = "管理员,操作员,校准员,审旁员,司机,记录员";
            LogHelper.Trace($"tmpNames = {tmpNames}");
            // Only "en-US" and "English" select the English names; any other language code takes
            // the Chinese branch.
            if (SysOptions.Instance.LanguageCode == "en-US" || SysOptions.Instance.LanguageCode == "English")
            {
                tmpNames = "Administrator,操作员,校准员,审旁员,Driver,记录员";
                // Renaming the existing rows in place lets the lookup by the English name find
                // them instead of inserting a duplicate role; only the administrator and driver
                // roles have English names, and the other four stay Chinese in both branches.
                RoleBLL.Instance.Execute("update t_role set RoleName = @RoleName where RoleName = @RoleOldName",
                    new object[]{"Administrator", "管理员"});
                RoleBLL.Instance.Execute("update t_role set RoleName = @RoleName where RoleName = @RoleOldName",
                    new object[] { "Driver", "司机" });
            }
            else
            {
                // In this branch the list holds the Chinese names the rows were just renamed to,
                // so the lookup below finds them.
                tmpNames = "管理员,操作员,校准员,审旁员,司机,记录员";
                RoleBLL.Instance.Execute("update t_role set RoleName = @RoleName where RoleName = @RoleOldName",
                    new object[] { "管理员", "Administrator" });
                RoleBLL.Instance.Execute("update t_role set RoleName = @RoleName where RoleName = @RoleOldName",
                    new object[] { "司机", "Driver" });
            }
            // Each name goes to AddPrivilegeRoleData, which inserts it only when no role has that
            // exact name; for example, after the rename above "Driver" finds the renamed row and
            // nothing is added.
            List<string> roleNames = Utils.SplitToList(tmpNames, ",");
            foreach (string str in roleNames)
            {
                AddPrivilegeRoleData(str);
            }

        }

        /// <summary>
        /// 添加角色数据
        /// </summary>
        private void AddPrivilegeRoleData(string roleName)
        {
            string tmpRoleName = roleName;
            // The match is on the exact RoleName; a null result means the role is missing, so a
            // row stamped with the current time and updator "system" is saved.
            RoleEntity roleEntity = RoleBLL.Instance.Get(p => p.RoleName == tmpRoleName);
            if (roleEntity == null)
            {
                LogHelper.Trace($"AddPrivilegeRoleData, tmpRoleName = {tmpRoleName} not exist, add it!");
                roleEntity = new RoleEntity();
                roleEntity.RoleName = tmpRoleName;
                roleEntity.UpdateTime = System.DateTime.Now;
                roleEntity.Updator = "system";
                RoleBLL.Instance.Save(roleEntity);
            }
        }

        /// <summary>
        /// 添加PrivilegeButton的数据
        /// </summary>
        [Execute]
        private void AddButtonData()
        {
            // Each public property name of PrivilegeButton becomes one ButtonName; the property
            // values are never read.
            PropertyInfo[] buttons = typeof(PrivilegeButton).GetProperties();
            LogHelper.Trace("添加权限按钮数据到数据库中");
            //从数据库中获取所有授权按钮的数据集
            List<FunctionButtonEntity> entitys = FunctionButtonBLL.Instance.GetList();

            List<FunctionButtonEntity> newFunctionButtons = new List<FunctionButtonEntity>();
            foreach (PropertyInfo b in buttons)
            {
                string btn =b.Name;
                //检测在数据库中是否存在按钮数据
                var dbb = entitys.FirstOrDefault(p => p.ButtonName == btn);
                //如果没有添加按钮
                if (dbb == null)
                {
                    dbb = new FunctionButtonEntity();
                    dbb.Create();
                    dbb.ButtonName = btn;
                    dbb.Updator = "system";
                    dbb.UpdateTime = System.DateTime.Now;
                    // New rows are collected and written in one batch insert below; rows that
                    // already exist are left unchanged.
                    newFunctionButtons.Add(dbb);
                }
                
            }
            
            // When no button is missing, the insert call is skipped entirely.
            if (newFunctionButtons.Count > 0)
            {
                int val = FunctionButtonBLL.Instance.InsertByList(newFunctionButtons);
                LogHelper.Trace($"插入新按钮数据条数：{val}");
            }
            LogHelper.Trace("添加权限按钮数据到数据库中完成");
        }
    }
}
