/*
 * Provides the single shared RobotCarTypeBLL, the data-access class for RobotCarTypeEntity,
 * created lazily on first use of Instance.
 */
using System;
using Weighing.Entity;
using MiroTix.SqlSugar;

namespace Weighing.BLL
{
    /// <summary>
    /// 车辆分享物理逻辑层
    /// </summary>
    public class RobotCarTypeBLL : DataDB<RobotCarTypeEntity>
    {
        private RobotCarTypeBLL() : base()
        {
        }

        /// <summary>
        /// 静态变量
        /// </summary>
        private static RobotCarTypeBLL m_Instance = null;

        /// <summary>
        /// 独占锁对象（保证线程安全）
        /// </summary>
        private static object m_Obj = new Object();
        /// <summary>
        /// 静态方法
        /// </summary>
        /// <returns></returns>
        public static RobotCarTypeBLL Instance
        {
            get
            {
                // The outer null check skips the lock once the instance exists. The inner check
                // under m_Obj stops two threads that both saw null from each building one.
                if (m_Instance == null)
                {
                    lock (m_Obj)
                    {
                        if (m_Instance == null)
                        {
                            m_Instance = new RobotCarTypeBLL();
                        }
                    }
                }
                return m_Instance;
            }
        }
    }
}
