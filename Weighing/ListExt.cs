using System.Collections.Generic;

namespace Weighing
{
    /// <summary>
    /// 集合扩展
    /// </summary>
    public static class ListExt
    {
        /// <summary>
        /// 集合添加元素
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="lst"></param>
        /// <param name="item">元素</param>
        /// <returns></returns>
        public static List<T> AddExt<T>(this List<T> lst, T item) where T : class
        {
            // Adds only when the list does not already contain the item, by Equals, so for classes
            // without an override that means the same reference.
            if (!lst.Contains(item))
                lst.Add(item);
            return lst;
        }
    }

}
