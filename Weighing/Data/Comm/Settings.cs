using System;

namespace Weighing
{
    /// <summary>
    /// 标记需要写入数据库（系统设置表）的选项；key 为空时用属性名
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
    public class OptionAttribute : Attribute
    {
        public OptionAttribute(string key = null)
        {
            Name = key;
        }

        /// <summary>
        /// 设置表中的键
        /// </summary>
        public string Name { get; set; }
    }

    /// <summary>
    /// 可由 OptionsHelper.Load/Save 持久化的选项对象
    /// </summary>
    public interface IOptions
    {
    }

    /// <summary>
    /// OptionsHelper&lt;T&gt; 的设置类基类
    /// </summary>
    public class SettingModel
    {
    }
}
