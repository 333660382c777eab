/*
 * Gives user data access through one lazily built UsersBLL on top of DataDB<UsersEntity>. It
 * offers a list sorted by ID, lookups by name or ID, a login check and an insert-or-update save.
 * Dispose drops the stored instance, so the next Instance read builds a new one.
 */
using Weighing.Entity;
using System.Collections;
using System.Collections.Generic;

namespace Weighing.BLL
{
    /// <summary>
    /// 用户管理
    /// </summary>
    public class UsersBLL : DataDB<UsersEntity>
    {
        /**双重锁定实现单例，只有在第一次使用UsersBLL的实例时，才创建实例。下一次调用直接返回实例**/
        #region 单例模式-双重锁定，实现延迟加载
        private UsersBLL()
        {
        }
         private static readonly object locker = new object();
         private static UsersBLL instance = null;
         public static UsersBLL Instance
         {
             get
             {
                 if (instance == null)//效率因素，判断锁外判断，提高效率
                 {
                    //线程安全因素，判断在锁里面判断
                     lock (locker)
                     {
                         if (instance == null)
                         {
                             instance = new UsersBLL();
                         }
                     }
                 }
                 return instance;
            }
        }
        #endregion


        /// <summary>
        /// 获取用户列表
        /// </summary>        
        public IEnumerable<UsersEntity> GetUserList()
        {
            List<UsersEntity> entitys = GetList();
            if (entitys.IsNotEmpty())
            {
                // Sorts the fetched list in place by UserID using string.CompareTo, which compares
                // by the current culture rather than by ordinal. For example, "10" sorts before
                // "9".
                entitys.Sort((a, b) => a.UserID.CompareTo(b.UserID));
            }
            return entitys;
        }

        /// <summary>
        /// 校验密码
        /// </summary>        
        public UsersEntity CheckUserPassword(string userName,string password)
        {
            // Both the name and the stored password must equal the arguments exactly, so the
            // stored value is compared directly with the caller's string.
            return Get(m => m.UserName == userName && m.Password == password);
        }

        /// <summary>
        /// 释放本对象实例
        /// 函数同单例模式相类似,调用后重建本对象实例
        /// </summary>
        public static void Dispose()
        {
            // Not done under the lock; references that callers already hold keep pointing at the
            // old object.
            instance = null;
        }
        
        /// <summary>
        /// 用户保存
        /// </summary>       
        public int Save(UsersEntity entity,string keyValue)
        {
            // Updates only when a key is given and a row with that key already exists. A null key,
            // or one that matches no row, inserts the entity as new instead of failing.
            if (keyValue != null && GetModel(PrimaryKey, keyValue,string.Empty)!=null)
            {
                entity.Modify(keyValue);
                // Returns whatever the db layer reports for the update; the insert branch returns
                // Insert's result the same way.
                return db.Update(entity, keyValue, db.GetColumns(entity));
            }
            else
            {               
                return db.Insert(entity);
            }
        }

        /// <summary>
        /// 获取用户ID
        /// </summary>        
        public string GetUserId(string userName)
        {
            UsersEntity entity = Get(m => m.UserName == userName);
            if (entity != null)
            {
                return entity.UserID;
            }
            else
            {
                // An unknown name yields an empty string, so callers test for empty rather than
                // null.
                return string.Empty;
            }
        }

        /// <summary>
        /// 获取用户名
        /// </summary>        
        public string GetUserById(string id)
        {
            UsersEntity entity = Get(m => m.UserID == id);
            if (entity != null)
            {
                return entity.UserName;
            }
            else
            {
                // Same rule as GetUserId: no match gives an empty string, not null.
                return string.Empty;
            }
        }


    }
}
