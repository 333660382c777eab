/*
 * Rebuilds the menu table from attributes on PrivilegeButton properties. InitMenu deletes every
 * menu row with one fixed system id. It then turns each property marked LeftMenuAttribute into a
 * LeftMenu row and each property marked TopMenuAttribute into a TopMenu row, and inserts all of
 * them with one InsertByList call. Instance supplies the single object through double-checked
 * locking.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Linq.Expressions;
using Weighing.Comm;
using Weighing.DB;
using Weighing.Entity;
using System.Reflection;
using ArxOne.MrAdvice.Annotation;

namespace Weighing.BLL
{
    /// <summary>
    /// 顶部菜单
    /// </summary>
    public class Sys_MenuBLL : DataDB<Sys_MenuEntity>
    {
        private Sys_MenuBLL() { }
        private static Sys_MenuBLL instance = null;
        private static readonly object _SyncObj = new object();
        public static Sys_MenuBLL Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (_SyncObj)
                    {
                        if (instance == null)
                        {
                            instance = new Sys_MenuBLL();
                        }
                    }
                }
                return instance;
            }
        }
        [Execute]
        public void InitMenu()
        {
            string F_SystemId = "DC9D70DF-3F47-4B44-884B-AD2CBB8A1029";
            Expression<Func<Sys_MenuEntity, bool>> expression = t => t.F_SystemId == F_SystemId;
            // Deleting first makes repeated runs replace the menus instead of duplicating them.
            Delete(expression);

            List<Sys_MenuEntity> menuList = new List<Sys_MenuEntity>();
            //点击按钮
            var propList = typeof(PrivilegeButton).GetProperties();
            // GetProperties does not promise any order, so sorting by MetadataToken keeps the
            // properties in declaration order within the type.
            foreach (var prop in propList.Where(k => k.GetCustomAttribute(typeof(LeftMenuAttribute)) != null).OrderBy(k => k.MetadataToken).ToList())
            {
                // The Where clause already requires the attribute, so the null check only guards
                // the cast.
                var attrLocalPrivilege = prop.GetCustomAttribute(typeof(LeftMenuAttribute)) as LeftMenuAttribute;
                if (attrLocalPrivilege != null)
                {
                    var menuEntity = new Sys_MenuEntity()
                    {
                        F_MenuType = "LeftMenu",
                        F_SystemId = F_SystemId,
                        F_MenuCode = prop.Name,
                        F_MenuName = attrLocalPrivilege.Name,
                        F_SortCode = attrLocalPrivilege.OrderId
                    };
                    menuEntity.Create();
                    menuList.Add(menuEntity);
                }
            }
            //模块菜单
            foreach (var prop in propList.Where(k => k.GetCustomAttribute(typeof(TopMenuAttribute)) != null).OrderBy(k => k.MetadataToken).ToList())
            {
                var attrModule = prop.GetCustomAttribute(typeof(TopMenuAttribute)) as TopMenuAttribute;
                if (attrModule != null)
                {
                    var menuEntity = new Sys_MenuEntity()
                    {
                        F_MenuType = "TopMenu",
                        F_SystemId = F_SystemId,
                        F_MenuCode = prop.Name,
                        F_MenuName = attrModule.Name,
                        F_ParentId = attrModule.ParentId,
                        F_SortCode = attrModule.OrderId
                    };
                    menuEntity.Create();
                    // F_Id is assigned after Create(), so the inserted row carries the attribute's
                    // Id. This gives the F_ParentId values of other top menus a fixed id to refer
                    // to.
                    menuEntity.F_Id = attrModule.Id;
                    menuList.Add(menuEntity);
                }
            }
            // The count returned by InsertByList is logged so the number of loaded menus can be
            // checked.
            var insertCount = this.InsertByList(menuList);
            LogHelper.Trace("加载菜单到菜单表,共加入菜单：" + insertCount);
        }
    }
}
