/*
 * Exposes role data through one lazily built UserRoleBLL, with every query inherited from
 * DataDB<UserRoleEntity>. The private constructor leaves Instance as the only way in, and its
 * double-checked lock gives concurrent first callers the same object.
 */
using Weighing.Entity;

namespace Weighing.BLL
{
    /// <summary>
    /// 角色管理
    /// </summary>
    public class UserRoleBLL : DataDB<UserRoleEntity>
    {
        /**双重锁定实现单例，只有在第一次使用UserRoleBLL的实例时，才创建实例。下一次调用直接返回实例**/
        #region 单例模式-双重锁定，实现延迟加载
        private UserRoleBLL()
        {
        }
         private static readonly object locker = new object();
         private static UserRoleBLL instance = null;
         public static UserRoleBLL Instance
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
                             instance = new UserRoleBLL();
                         }
                     }
                 }
                 // Once the object exists, reads return it without taking the lock.
                 return instance;
            }
        }
        #endregion





    }
}
