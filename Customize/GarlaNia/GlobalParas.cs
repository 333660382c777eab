/*
 * Holds values passed between screens: a lazily created singleton instance, and a static Deliver
 * field that the delivery-person picker writes and the calling screen then reads.
 */
namespace Customize.GarlaNia
{
    /// <summary>
    /// 全局参数类
    /// </summary>
    public class GlobalParas
    {
        #region 自定义菜单的全局类，用以界面之家的参数传递
        /// <summary>
        /// 单例模式调用类构造函数
        /// </summary>
        private GlobalParas()
        {
        }

        /// <summary>
        /// 单例模式
        /// </summary>
        private static GlobalParas _instance;
        /// <summary>
        /// 单例模式，获取全局类的实例
        /// </summary>
        public static GlobalParas Instance
        {
            // Deliver is static, so it is reached through the class and not through this instance,
            // which carries no data of its own.
            get
            {
                if (_instance == null)
                {
                    _instance = new GlobalParas();
                }
                return _instance; 
            }
        }

        /// <summary>
        /// 送货人
        /// </summary>
        public static string Deliver=string.Empty;
        #endregion

    }
}
