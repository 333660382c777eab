using System;

namespace Customize
{
    /// <summary>
    /// 客户化定制标识：Customizer.LoadCustomizer 按 Key 在 Plugins/Customize.dll 中查找定制类，
    /// LoadCustomerKeys 列出 Key/Name 供选择。
    /// The plug-in files name it as Customize.CustomizeKey and Weighing.CustomizeKey; the second
    /// derives from this one, so the host's GetCustomAttribute&lt;CustomizeKeyAttribute&gt;() matches
    /// both. (No Weighing.Customize alias: that namespace would hide the Customize namespace from
    /// all code inside namespace Weighing; renmerix/SmartRoad names the attribute directly.)
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class CustomizeKeyAttribute : Attribute
    {
        public CustomizeKeyAttribute(string key, string name)
        {
            Key = key;
            Name = name;
        }

        /// <summary>
        /// 唯一标识（GUID），与系统配置 CustomizerKey 比较
        /// </summary>
        public string Key { get; }

        /// <summary>
        /// 显示名称
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// 公开的定制（可在选择列表中显示给所有客户）
        /// </summary>
        public bool IsPublic { get; set; }

        public override string ToString() => Name;
    }
}

namespace Weighing
{
    /// <summary>
    /// Weighing.CustomizeKey as used by some plug-in files; same attribute as Customize.CustomizeKeyAttribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class CustomizeKeyAttribute : global::Customize.CustomizeKeyAttribute
    {
        public CustomizeKeyAttribute(string key, string name) : base(key, name) { }
    }
}
