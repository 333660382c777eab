/*
 * A lazily created, shared data-access object for RoleEntity that saves a role as update-or-insert
 * and reads a user's role through the BASE_UserAndRole link table.
 */
using System;
using Weighing.Entity;
using MiroTix.SqlSugar;

namespace Weighing.BLL
{
    /// <summary>
    /// 角色物理逻辑层
    /// </summary>
    public class RoleBLL : DataDB<RoleEntity>
    {
        private RoleBLL() : base()
        {
        }

        private static readonly object m_Obj = new Object();

        private static RoleBLL m_Instance = null;

        public static RoleBLL Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    lock (m_Obj)
                    {
                        if (m_Instance == null)
                        {
                            m_Instance = new RoleBLL();
                        }
                    }
                }
                return m_Instance;
            }
        }

        public int Save(RoleEntity entity, string keyValue)
        {
            // A non-null keyValue whose row already exists leads to Modify and then an update of
            // all the entity's columns under that key. A null key, or one with no row, inserts
            // instead.
            if (keyValue != null && this.GetModel(PrimaryKey, keyValue) != null)
            {
                entity.Modify(keyValue);
                return db.Update(entity, keyValue, db.GetColumns(entity));

            }
            return db.Insert(entity);
        }

        public RoleEntity GetRole(string userId)
        {
           // Reads the role table from the QUANEFEN_Admin database; with several roles only the
           // first one returned is used.
           return db.FirstOrDefault<RoleEntity>("SELECT B.* FROM  BASE_UserAndRole A INNER join QUANEFEN_Admin.dbo.Sys_Role B ON A.RoleId=B.RoleId WHERE A.UserId=@0 ", userId);
           
        }
    }
}
