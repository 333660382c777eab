/*
 * Turns a dongle's DogInfo into a software edition and applies that edition to the database and
 * saved options. The constructor maps the customer string to a DogVerType, a display name, a
 * language list and a StandardVer-derived object, and writes these back onto the DogInfo.
 * LoadVerData compares the customer with the one stored in a per-user registry value to decide how
 * much setup to rerun. PrivilegeData seeds the Admin account and role-button links.
 * WhiteListHandle rewrites the field-definition and bill-column tables, then calls InitData to
 * reset feature options and the auto mode. The constructor must run first, because the later steps
 * read the ver, dogVerType and CurrentDogInfo values it sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using Weighing.Comm;
using Weighing.BLL;
using Weighing.Entity;
using System.Windows.Forms;
using WeighingDB;

namespace Weighing
{
    public class DogVer
    {
        /// <summary>No valid dongle: a DogVer without edition, created on first use.</summary>
        public static DogVer Invalid => invalid ?? (invalid = new DogVer(null));
        private static DogVer invalid;



        /// <summary>
        /// Both stay at their defaults when the constructor gets null; every customer branch sets
        /// them together, and the subclass stored in ver always matches the chosen type.
        /// </summary>
        protected DogVerType dogVerType { get; set; } //软件版本类型
        protected StandardVer ver { get; set; } //版本类

        private readonly SysOptions _options = SysOptions.Instance;
        /// <summary>
        /// Kept so LoadVerData can compare the dongle's Customer with the one stored in the
        /// registry.
        /// </summary>
        protected DogInfo CurrentDogInfo { get; }

        public DogVer(DogInfo dogInfo)
        {
            CurrentDogInfo = dogInfo;
            // A null dongle leaves ver null and dogVerType at its default, which is the state of
            // the shared Invalid instance.
            if (dogInfo == null)
            {
                LogHelper.Trace("加密狗未授权");
                return;
            }
            // Fixed customer strings select an in-house edition with IsOutSide false. Any other
            // customer reaches default, which sets IsOutSide true and picks the edition from
            // IsOutSideAuto and OutSizeDogVerType.
            switch (dogInfo.Customer)
            {
                case "标准":
                    dogInfo.dogVerType = dogVerType = DogVerType.Standard;
                    dogInfo.DogVerName = "标准称重版本";
                    dogInfo.IsOutSide = false;
                    dogInfo.AddLangVer(LanguageVer.Chinese);

                    ver = new StandardVer(DogVerType.Standard);
                    LogHelper.Trace("标准");

                    break;
                case "智能自动":
                case "智能设备组自动":
                    dogInfo.dogVerType = dogVerType = DogVerType.Auto;
                    // Both customer strings share the Auto edition; IsDeviceGroup is true only for
                    // the second one.
                    dogInfo.IsDeviceGroup = dogInfo.Customer == "智能设备组自动";
                    dogInfo.DogVerName = "智能称重自动版本";
                    dogInfo.IsOutSide = false;
                    dogInfo.AddLangVer(LanguageVer.Chinese);

                    ver = new AutoVer(DogVerType.Auto);
                    LogHelper.Trace("智能");
                    break;
                case "电议定制":
                    dogInfo.dogVerType = dogVerType = DogVerType.Overload;
                    dogInfo.DogVerName = "称重版本";
                    dogInfo.IsOutSide = false;
                    dogInfo.AddLangVer(LanguageVer.Standard);

                    ver = new OverloadVer(DogVerType.Overload);
                    LogHelper.Trace("电议定制");
                    break;
                case "电议定制A":
                    dogInfo.dogVerType = dogVerType = DogVerType.CardOut;
                    dogInfo.DogVerName = "智能自动手动打印";
                    dogInfo.IsOutSide = false;
                    dogInfo.AddLangVer(LanguageVer.Chinese);

                    // CardOut and CardOut_1 share the CardVer class and differ only in the type
                    // passed in, which InitData later switches on.
                    ver = new CardVer(DogVerType.CardOut);
                    LogHelper.Trace("电议定制A");
                    break;
                case "电议定制A2":
                    dogInfo.dogVerType = dogVerType = DogVerType.CardOut_1;
                    dogInfo.DogVerName = "智能自动手动打印-修改密码";
                    dogInfo.IsOutSide = false;
                    dogInfo.AddLangVer(LanguageVer.Chinese);

                    ver = new CardVer(DogVerType.CardOut_1);
                    LogHelper.Trace("电议定制A2");
                    break;
                default:
                    dogInfo.IsOutSide = true;
                    // This one customer also gets IsNoEncryptionPlate set, before the edition is
                    // chosen below.
                    if (dogInfo.Customer == "XJ武钢选矿")
                    {
                        dogInfo.IsNoEncryptionPlate = true;
                        dogInfo.AddLangVer(LanguageVer.Standard);
                    }
                    // The Auto or Overload edition is used only when IsOutSideAuto is set and the
                    // matching type is given; every other case falls to Standard.
                    if (dogInfo.IsOutSideAuto && dogInfo.OutSizeDogVerType == DogVerType.Auto)
                    {
                        dogInfo.dogVerType = dogVerType = DogVerType.Auto;
                        dogInfo.DogVerName = "智能称重自动版本";
                        dogInfo.AddLangVer(LanguageVer.Standard);

                        ver = new AutoVer(DogVerType.Auto);
                        LogHelper.Trace("智能自动");
                    }
                    else if (dogInfo.IsOutSideAuto && dogInfo.OutSizeDogVerType == DogVerType.Overload)
                    {
                        dogInfo.dogVerType = dogVerType = DogVerType.Overload;
                        dogInfo.DogVerName = "称重版本";
                        dogInfo.AddLangVer(LanguageVer.Standard);

                        ver = new OverloadVer(DogVerType.Overload);
                        LogHelper.Trace("电议定制");
                    }
                    else
                    {
                        dogInfo.dogVerType = dogVerType = DogVerType.Standard;
                        dogInfo.DogVerName = "标准称重版本";
                        dogInfo.AddLangVer(LanguageVer.Standard);

                        ver = new StandardVer(DogVerType.Standard);
                        LogHelper.Trace("标准");
                    }

                    // 判断是否授权了更多语言界面
                    var attr = StaticClass.UnHex(UserLoginManager.CurrentDogInfo.Attr, "废弃");
                    // The first 8 characters of the unhexed attribute are skipped, and the rest is
                    // read two characters at a time as LanguageVer names or numbers. For example,
                    // a 12-character attribute leaves 4 characters, read as two items. Items that
                    // Enum.TryParse rejects are ignored.
                    if (attr.Length > 8)
                    {
                        var s = attr.Substring(8, attr.Length - 8);
                        int length = 2;
                        while (s.Length > 0)
                        {
                            var item = s.Substring(0, length);
                            s = s.Substring(length, s.Length - length);

                            if (Enum.TryParse(item, out LanguageVer l))
                            {
                                dogInfo.AddLangVer(l);
                            }
                        }
                    }
                    // Ensures the list is never left empty; Standard is the fallback language.
                    if (dogInfo.LangVerList.Count() == 0)
                    {
                        dogInfo.AddLangVer(LanguageVer.Standard);
                    }
                    // Some customers get extra languages on top of whatever the attribute granted.
                    switch (dogInfo.Customer)
                    {
                        case "XJ榆次":
                            dogInfo.AddLangVer(LanguageVer.Standard);
                            dogInfo.AddLangVer(LanguageVer.English);
                            break;
                        case "XJ正丰炉料":
                        case "XJ宁钢":
                            dogInfo.AddLangVer(LanguageVer.Standard);
                            dogInfo.AddLangVer(LanguageVer.English);
                            dogInfo.AddLangVer(LanguageVer.Korean);
                            break;
                        case "XJ获嘉":
                            dogInfo.AddLangVer(LanguageVer.Standard);
                            dogInfo.AddLangVer(LanguageVer.English);
                            dogInfo.AddLangVer(LanguageVer.Laos);
                            break;
                        default:
                            break;
                    }

                    break;
            }
        }

        /// <summary>
        /// Seeds the Admin user and gives it every role, then links each role to the buttons the
        /// edition lists. Existing users, user-role rows and role-button rows are only looked up
        /// and never changed, so repeated runs add just what is missing.
        /// </summary>
        public void PrivilegeData(StandardVer ver)
        {
            //检查授权信息
            LogHelper.Trace("检查授权信息...");
            new PrivilegeData().AddPrivilegeData();

            //获取所有功能按钮
            var dgfblist = FunctionButtonBLL.Instance.GetList();
            LogHelper.Trace("获取按钮列表");

            #region 创建默认账户
            LogHelper.Trace("创建默认账户");
            var userModel = UsersBLL.Instance.Get(m => m.UserName == "Admin");
            // The account is created only when absent, with a default password run through
            // LicenseManage.Encode; an existing Admin keeps its password.
            if (userModel == null)
            {
                userModel = new UsersEntity();
                userModel.UserName = "Admin";
                userModel.Password = LicenseManage.Encode("1");
                UsersBLL.Instance.Save(userModel);
            }
            #endregion

            #region 分配角色功能
            // Read once before the loop, so duplicate checks only see rows that existed before
            // this call.
            var rolebuttonlist = RoleButtonBLL.Instance.GetList();
            var RoleButtonListAdd = new List<RoleButtonEntity>();
            var rolelist = RoleBLL.Instance.GetList();
            foreach (var item in rolelist)
            {
                LogHelper.Trace(item.RoleName + " 开始添加...");
                var UserRoleModel = UserRoleBLL.Instance.Get(m => m.UserId == userModel.UserID && m.RoleId == item.Id);
                if (UserRoleModel == null)
                {
                    UserRoleModel = new UserRoleEntity();
                    UserRoleModel.RoleId = item.Id;
                    UserRoleModel.UserId = userModel.UserID;
                    UserRoleModel.Updator = "初始化" + item.RoleName;
                    UserRoleModel.UpdateTime = DateTime.Now;
                    UserRoleBLL.Instance.Save(UserRoleModel);
                }

                var FunctionButtonStringList = ver.WeighingButtonString;
                // These two role names take ManageButtonString, which is also published to
                // UserLoginManager. Other roles take WeighingButtonString only when
                // InitWeighingRole is on; otherwise they get no buttons.
                if (item.RoleName == "称重人员" || item.RoleName == "称重主管")
                {
                    FunctionButtonStringList = ver.ManageButtonString;
                    UserLoginManager.ManageButtonString = ver.ManageButtonString;
                }
                else
                {
                    if (!_options.InitWeighingRole)
                        FunctionButtonStringList = new List<string>();
                }
                foreach (string str in FunctionButtonStringList)
                {
                    var FunctionButtonModel = dgfblist.FirstOrDefault(r => r.FunctionClassName == str);
                    // Class names with no matching function button are skipped silently.
                    if (FunctionButtonModel == null)
                    {
                        continue;
                    }
                    var RoleButtonModel = rolebuttonlist.FirstOrDefault(r => r.RoleId == item.Id && r.ButtonId == FunctionButtonModel.Id);
                    if (RoleButtonModel == null)
                    {
                        RoleButtonModel = new RoleButtonEntity();
                        RoleButtonModel.Create();
                        RoleButtonModel.RoleId = item.Id;
                        RoleButtonModel.ButtonId = FunctionButtonModel.Id;
                        RoleButtonModel.Updator = "初始化" + item.RoleName;
                        RoleButtonModel.UpdateTime = DateTime.Now;
                        RoleButtonListAdd.Add(RoleButtonModel);
                    }
                }
                // New links are inserted in one batch per role, then the list is reset so the next
                // role does not insert them again.
                if (RoleButtonListAdd.Count > 0)
                {
                    RoleButtonBLL.Instance.InsertByList(RoleButtonListAdd);
                    RoleButtonListAdd = new List<RoleButtonEntity>();
                }
                LogHelper.Trace(item.RoleName + " 完成添加.");
            }

            #endregion
        }

        /// <summary>
        /// Turns off the Dordador upload, order download and card-on-signal features, then sets the
        /// automatic mode for the edition and saves the options.
        /// </summary>
        protected void InitData(DogVerType dogVerType)
        {
            // 默认关闭这个授权点的功能
            _options.DordadorEnable = false;
            _options.DordadorReUpload = false;
            _options.DordadorUpLoadData = false;
            _options.DordadorUpLoadPicture = false;
            _options.DordadorUpLoadVideo = false;
            _options.DordadorUpLoadData = false;
            _options.DordadorUpLoadPicture = false;
            _options.DordadorUpLoadVideo = false;
            _options.DownLoadOrder = false;
            _options.ReadCardOnSignal = false;

            // CardOut_1, and any other value not listed here, matches no case, so AutoMode keeps
            // its saved value while the options above are still cleared and saved.
            switch (dogVerType)
            {
                case DogVerType.Standard:
                    _options.AutoMode = 1;
                    break;
                case DogVerType.Auto:
                    _options.AutoMode = 2;
                    break;
                case DogVerType.CardOut:
                    _options.AutoMode = 2;
                    // The CardOut edition keeps only the comm port with ID 1.
                    InitCommPort(1);
                    break;
                case DogVerType.Overload:
                    _options.AutoMode = 2;

                    #region 预设信息
                    // The Overload edition also sets Weighingmode and writes five fixed
                    // driver-notice presets with IDs 1 to 5.
                    _options.Weighingmode = 3;
                    var bll = new PresetInfoBLL(PresetType.通知司机);

                    bll.Delete(0);
                    bll.Insert(new PresetInfoEntity() { ID = 1, Field1 = "入库类", Field2 = "请进磅等待" }, false);
                    bll.Insert(new PresetInfoEntity() { ID = 2, Field1 = "入库类", Field2 = "请出磅回厂" }, false);
                    bll.Insert(new PresetInfoEntity() { ID = 3, Field1 = "出库类", Field2 = "请进磅装货" }, false);
                    bll.Insert(new PresetInfoEntity() { ID = 4, Field1 = "出库类", Field2 = "请出磅领单" }, false);
                    bll.Insert(new PresetInfoEntity() { ID = 5, Field1 = "体检类", Field2 = "日期语音" }, false);
                    #endregion

                    break;
            }
            OptionsHelper.Save(_options);
            LogHelper.Trace("完成授权信息的参数修改.");
        }

        /// <summary>
        /// Deletes every t_CommPort row except the one with the given ID.
        /// </summary>
        protected void InitCommPort(int id)
        {
            // 清除其他端口
            CommPortBLL.Instance.Execute("Delete From t_CommPort where ID <> @0", id);
        }

        [Execute]
        private void WhiteListHandle(StandardVer ver)
        {
            // 更改数据库中字段
            var sql = string.Empty;
            var ids = string.Empty;
            var dic = new Dictionary<string, object>();
            var fieldDefinitions = ver.FieldDefinitionList;
            LogHelper.Trace("开始修改字段定义表");
            foreach (var fieldDefinition in fieldDefinitions)
            {
                dic = new Dictionary<string, object>();
                // The display flag is written as the text "true" or "false", not as a boolean.
                dic["Filed_Dispay"] = fieldDefinition.is_dispaly ? "true" : "false";
                dic["is_UsingFormula"] = fieldDefinition.is_UsingFormula;
                dic["Formula"] = fieldDefinition.Formula;
                dic["AssociatedField"] = fieldDefinition.AssociatedField;
                dic["SynchronizationUpdate"] = fieldDefinition.SynchronizationUpdate;
                dic["MinValue"] = fieldDefinition.MinValue;
                dic["MaxValue"] = fieldDefinition.MaxValue;
                dic["fieldaliasname"] = fieldDefinition.Fieldaliasname;
                dic["forderid"] = fieldDefinition.forderid;
                dic["defaultValue"] = fieldDefinition.defaultValue;
                FieldDefinitionBLL.Instance.Update(dic, m => m.FieldName == fieldDefinition.FieldName, string.Empty);
            }

            var strs = fieldDefinitions.Select(a => (object)a.FieldName).ToArray();

            // Builds one numbered parameter per field name; for example, three names give
            // "@0,@1,@2", bound to strs in order. With an empty list, "''" keeps the NOT IN clause
            // valid, so the update reaches every row whose name is not empty.
            ids = strs.Length == 0 ? "''" : string.Join(",", strs.Select((a, i) => "@" + i));
            sql = string.Format("update t_FieldDefinition set IsumTable =0,HtTable=0,bdDbill = 0 where FieldName not in ({0})", ids);

            FieldDefinitionBLL.Instance.Execute(sql, strs);
            LogHelper.Trace("完成修改字段定义表");
            // 开单显示列
            var showFieldsViews = ver.ShowFieldsViewList;
            LogHelper.Trace("开始修改开单显示列");
            foreach (var showFieldsView in showFieldsViews)
            {
                var dic2 = new Dictionary<string, object>();
                dic2["ShowFlag"] = showFieldsView.ShowFlag ? "true" : "false";
                dic2["DisplayOrder"] = showFieldsView.DisplayOrder;
                ShowFieldsViewBLL.Instance.Update(dic2, m => m.FieldsName == showFieldsView.FieldsName, string.Empty);
            }

            var strs2 = showFieldsViews.Select(a => (object)a.FieldsName).ToArray();
            ids = strs2.Length == 0 ? "''" : string.Join(",", strs2.Select((a, i) => "@" + i));
            // Columns the edition does not list are set visible with DisplayOrder 200, while
            // listed columns keep the flag and order given by ver.
            sql = string.Format("update t_ShowFieldsView set ShowFlag =1,DisplayOrder=200 where FieldsName not in ({0})", ids);
            ShowFieldsViewBLL.Instance.Execute(sql, strs2);
            LogHelper.Trace("完成修改开单显示列");

            // Uses the edition type stored by the constructor, not a parameter.
            InitData(dogVerType);
        }

        #region 兼容性修复

        [Execute]
        public void LoadVerData()
        {
            var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\torvoria");
            if (key == null) // 第一次
            {
                LogHelper.Trace("开始修改方案信息默认值");
                PrivilegeData(ver);
                LogHelper.Trace("完成修改方案信息默认值");
                WhiteListHandle(ver);
            }
            else
            {
                var v = key.GetValue("teverjbvhjhfdbk");
                var val = string.Empty;
                if (v != null)
                {
                    val = LicenseManage.DESDeCode(v.ToString());
                }
                // The full reset, including WhiteListHandle, runs only when a stored customer
                // exists and differs. For example, stored A with dongle B gives the full reset;
                // stored A with dongle A, or nothing stored, runs PrivilegeData alone.
                if (CurrentDogInfo.Customer != val && val != string.Empty) // 加密狗更换
                {
                    LogHelper.Trace("开始修改方案信息默认值");
                    PrivilegeData(ver);
                    LogHelper.Trace("完成修改方案信息默认值");
                    WhiteListHandle(ver);
                }
                else
                {
                    //自定义兼容处理在这里处理
                    LogHelper.Trace("开始修改方案信息默认值");
                    PrivilegeData(ver);
                }
            }
            var ss = LicenseManage.DESEnCode(CurrentDogInfo.Customer);
            // Overwritten on every call, so the next comparison is always against the latest
            // dongle.
            key.SetValue("teverjbvhjhfdbk", ss);

            // 程序最早运行日期
            if (key.GetValue("userch") == null)
            {
                key.SetValue("userch", LicenseManage.DESEnCode(DateTime.Now.ToString("yyyy/MM/dd")));
            }
        }
        #endregion
    }


}
