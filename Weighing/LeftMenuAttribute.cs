using System;

namespace Weighing
{
    /// <summary>
    /// [LeftMenu(Name, OrderId)]
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class LeftMenuAttribute : Attribute
    {
        /// <summary>
        /// Marks a property as a left menu entry; OrderId sorts ascending and defaults to 99 when
        /// not given.
        /// </summary>
        private string _name;
        private int _orderId;

        /// <summary>
        /// [LeftMenu(Name, OrderId)]
        /// </summary>
        public LeftMenuAttribute() { }

        /// <summary>
        /// [LeftMenu(Name, OrderId)]
        /// </summary>
        /// <param name="Name">名称</param>
        /// <param name="OrderId">排序 升序</param>
        public LeftMenuAttribute(string Name, int OrderId = 99)
        {
            this.Name = Name;
            this.OrderId = OrderId;
        }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get => _name; set => _name = value; }

        /// <summary>
        /// 序号
        /// </summary>
        public int OrderId { get => _orderId; set => _orderId = value; }
    }
}
