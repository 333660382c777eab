namespace Weighing
{
    /// <summary>
    /// The rights a user can hold, one bool per function. The property name is the stored button
    /// name (FunctionButton.ButtonName) and what UserPrivilegesHelper.CheckCurrentPrivilege takes;
    /// the attributes give the menu rows Sys_MenuBLL.InitMenu builds. A new object grants nothing.
    /// </summary>
    public class PrivilegeButton
    {
        [TopMenu("WeighingModule", "称重管理", "0", 1)]
        public bool WeighingModule { get; set; }

        [TopMenu("DataModule", "数据管理", "0", 2)]
        public bool DataModule { get; set; }

        [TopMenu("BaseDataModule", "基础资料", "0", 3)]
        public bool BaseDataModule { get; set; }

        [TopMenu("SystemModule", "系统管理", "0", 4)]
        public bool SystemModule { get; set; }

        [LeftMenu("称重", 1)]
        public bool Weighing { get; set; }

        [LeftMenu("手动保存", 2)]
        public bool ManualSave { get; set; }

        [LeftMenu("数据查询", 3)]
        public bool DataQuery { get; set; }

        [LeftMenu("修改磅单", 4)]
        public bool EditWeighData { get; set; }

        [LeftMenu("作废磅单", 5)]
        public bool CancelWeighData { get; set; }

        [LeftMenu("打印磅单", 6)]
        public bool PrintTicket { get; set; }

        [LeftMenu("导出数据", 7)]
        public bool ExportData { get; set; }

        [LeftMenu("预置信息", 8)]
        public bool PresetInfo { get; set; }

        [LeftMenu("车辆档案", 9)]
        public bool CarFile { get; set; }

        [LeftMenu("系统设置", 10)]
        public bool SystemSettings { get; set; }

        [LeftMenu("字段设置", 11)]
        public bool FieldSettings { get; set; }

        [LeftMenu("设备设置", 12)]
        public bool DeviceSettings { get; set; }

        [LeftMenu("用户管理", 13)]
        public bool UserManage { get; set; }

        [LeftMenu("角色管理", 14)]
        public bool RoleManage { get; set; }

        [LeftMenu("数据备份", 15)]
        public bool DataBackup { get; set; }
    }
}
