/*
 * A lazily created, shared data-access object for RoleButtonEntity whose one query lists the
 * buttons a user may use.
 */
using System;
using System.Collections.Generic;
using Weighing.Entity;
using MiroTix.SqlSugar;

namespace Weighing.BLL
{
    /// <summary>
    /// 角色物理逻辑层
    /// </summary>
    public class RoleButtonBLL : DataDB<RoleButtonEntity>
    {
        private RoleButtonBLL() : base()
        {

        }

        private static readonly object m_Obj = new Object();

        private static RoleButtonBLL m_Instance = null;

        public static RoleButtonBLL Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    lock (m_Obj)
                    {
                        if (m_Instance == null)
                        {
                            m_Instance = new RoleButtonBLL();
                        }
                    }
                }
                return m_Instance;
            }
        }


        public List<RoleButtonEntity> GetUserButtons(string userId)
        {
           // The nested subqueries go from user to roles, roles to functions, and functions to
           // buttons. IN filters rather than joins, so a button reached through several roles
           // comes back once, and only rows with CanUse=1 are kept.
           return   db.Fetch<RoleButtonEntity>("SELECT * FROM dbo.ACC_Func_Buttons WHERE FunctionCode IN (  SELECT FunctionCode  FROM dbo.ACC_Role_Func WHERE RoleId IN (   SELECT RoleId   FROM dbo.BASE_UserAndRole   WHERE UserId = @0)) AND CanUse=1  ",userId);
        }
    }
}
