/*
 * Lazily created singleton for function buttons. Its constructor creates the button table if it
 * does not exist. GetList narrows the base list to system buttons. GetUserButtons returns the
 * codes assigned to a user that also appear in the login manager's manage-button set.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Net.Http.Headers;

using Dapper;
using SqlSugar;
using System.Reflection.Emit;
using System.Data.SqlClient;
using Weighing.Entity;

namespace Weighing.BLL
{
    /// <summary>
    /// 功能按钮
    /// </summary>
    public class FunctionButtonBLL : DataDB<FunctionButtonEntity>
    {
        private FunctionButtonBLL()
        {
            Install();
        }

        /// <summary>
        /// 单例对象锁
        /// </summary>
        private static readonly object mylock = new object();

        /// <summary>
        /// 单例实体对象
        /// </summary>
        private static FunctionButtonBLL _instance = null;

        /// <summary>
        /// 单例：FunctionButtonBLL
        /// </summary>
        public static FunctionButtonBLL Instance
        {
            get
            {
                // Double-checked locking, so the constructor, and with it Install, runs once per
                // process.
                if (_instance == null)
                {
                    lock (mylock)
                    {
                        if (_instance == null)
                        {
                            _instance = new FunctionButtonBLL();
                        }
                    }
                }
                return _instance;
            }
        }

        public override List<FunctionButtonEntity> GetList()
        {
            return base.GetList().Where(u => u.IsSystem == true).ToList();
        }

        /// <summary>
        ///返回当前用户的所有按钮
        /// </summary>
        /// <param name="userId">UserId</param>
        [Execute]
        public IEnumerable<string> GetUserButtons(string userId)
        {
            // Reads the function codes stored for this user in FunctionButton_Manage.
            var btns = db.Fetch<string>("Select [FunctionCode] FROM [FunctionButton_Manage] WHERE [UserId]=@UserId", userId);
            var manageBtns = UserLoginManager.ManageButtonString;

            // Intersect keeps codes present in both lists and removes repeats: user codes {A,B,A}
            // with manage codes {B,C} give {B}.
            return btns.Intersect(manageBtns);
        }

        /// <summary>
        /// 安装数据表
        /// </summary>
        private void Install()
        {
            // The OBJECT_ID check makes the statement a no-op once the table exists. FunctionCode
            // is the primary key, so duplicate codes are rejected.
            var sql = $"IF(OBJECT_ID('weight_{TableName}') IS NULL) BEGIN CREATE TABLE weight_{TableName}(FunctionCode NVARCHAR(50),PRIMARY KEY(FunctionCode)) END";

            db.Execute(sql);
        }
    }
}
