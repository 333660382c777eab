/*
 * Works out which operations the logged-in user may perform. It maps a list of button names from
 * FunctionButtonBLL onto the boolean properties of a PrivilegeButton. The current user's result is
 * loaded on first access through CurrentUserPrivileges and cached in a static field until
 * RefreshCurrent clears it; the next access then reloads it for whatever UserLoginManager.UserId
 * holds at that moment. CheckCurrentPrivilege finds a property by name through reflection and can
 * show a translated message box when the permission is missing. TopMenuAttribute and UseModel only
 * carry data.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Weighing.BLL;

namespace Weighing
{
    /// <summary>
    /// 主菜单属性
    /// </summary>
    public class TopMenuAttribute : Attribute
    {
        public TopMenuAttribute()
        { }
        public TopMenuAttribute(string Id, string Name, string ParentId = "0", int OrderId = 99)
        {
            this.Id = Id;
            this.Name = Name;
            this.ParentId = ParentId;
            this.OrderId = OrderId;

        }
        /// <summary>
        /// Because the backing field starts at "0", an attribute built with the parameterless
        /// constructor reports "0" as its parent, not null.
        /// </summary>
        private string parentId = "0";
        /// <summary>
        /// 解码ID
        /// </summary>
        public string Id { get; set; }
        public string Name { get; set; }
        public int OrderId { get; set; }
        /// <summary>
        /// 父节点ID
        /// </summary>
        public string ParentId
        {
            get
            {
                return parentId;
            }
            set
            {
                parentId = value;
            }
        }
    }

    public class UseModel
    {
        public UseModel() { }

        public string authorizeKey { get; set; }

        public string id { get; set; }

        public string isUsed { get; set; }

    }

    /// <summary>
    /// 用户权限助手类
    /// </summary>
    public static class UserPrivilegesHelper
    {
        /// <summary>
        /// 当前用户的权限按钮
        /// </summary>
        private static PrivilegeButton privilege;
        /// <summary>
        /// 用来同步加锁
        /// </summary>
        private static readonly Object _syncRoot = new Object();

        /// <summary>
        /// 获取当前用户权限按钮
        /// </summary>
        public static PrivilegeButton CurrentUserPrivileges
        {
            get
            {
                if (privilege == null)
                {
                    // The lock and the second null check make concurrent first callers share one
                    // load, so they don't each query the user's buttons.
                    lock (_syncRoot)
                    {
                        if (privilege == null)
                        {
                            privilege = GetPrivilegeByUserId(UserLoginManager.UserId);
                        }
                    }
                }
                return privilege;
            }
        }
        /// <summary>
        /// 刷新当前用户权限
        /// </summary>
        public static void RefreshCurrent()
        {
            // Only drops the cache; the reload happens on the next CurrentUserPrivileges read.
            privilege = null;
        }
        /// <summary>
        /// 检查当前用户是否具备该权限,默认显示提示
        /// </summary>
        /// <param name="name">权限名称</param>
        /// <param name="showDialog">是否显示提示</param>
        /// <returns>当前用户是否具有权限</returns>
        public static bool CheckCurrentPrivilege(string name, bool showDialog = true)
        {
            bool result = false;
            PrivilegeButton pBtn = CurrentUserPrivileges;
            if (pBtn != null && !string.IsNullOrWhiteSpace(name))
            {
                // name must exactly match a PrivilegeButton property name; an unknown name, a
                // blank name or a null cache all give false with no message.
                PropertyInfo pi = typeof(PrivilegeButton).GetProperty(name);
                if (pi != null)
                {
                    result = pi.GetValue(pBtn).ToBoolean();
                    if (!result)
                    {
                        if (showDialog)
                        {
                            var ml = MultiLanguage.Instance;
                            // Both the message text and the property name go through
                            // MultiLanguage.Trans, so the property name also serves as a
                            // translation key.
                            MessageBox.Show(
                                ml.Trans(@"对不起,您没有操作:")
                                + "\"" + ml.Trans(name) + "\"" + ml.Trans(@"的权限！"));
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// 根据用户id，获取用户权限
        /// </summary>
        /// <param name="userId">用户id</param>
        /// <returns>用户权限</returns>
        public static PrivilegeButton GetPrivilegeByUserId(string userId)
        {
            var p = new PrivilegeButton();
            // A blank userId or an empty button list returns a new PrivilegeButton with every
            // property left at its default value.
            if (!string.IsNullOrWhiteSpace(userId))
            {
                //通过UserId获取权限
                var list = FunctionButtonBLL.Instance.GetUserButtons(userId);
                if (list != null && list.Any())
                {
                    PropertyInfo[] piArray = typeof(PrivilegeButton).GetProperties();
                    foreach (PropertyInfo pi in piArray)
                    {
                        // Each property becomes true exactly when some returned entry equals its
                        // name; e.g. entries {"Delete"} set Delete to true and every other
                        // property to false.
                        bool hasPrivilege = list.Any(item => item == pi.Name);
                        pi.SetValue(p, hasPrivilege);
                    }
                }
            }
            return p;
        }
    }
}
