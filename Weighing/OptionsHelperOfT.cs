/*
 * Lazily created singleton holding one instance of the settings model T, filled from the system
 * settings table on the first read of Options. ReadOptions fetches rows whose names match T's
 * properties and copies bool, int, string, float, double and decimal values onto the instance. For
 * each property without a row, it saves one with the current default. SaveAllOptions writes the
 * cached instance back, merging it into the fetched rows before passing the whole list to
 * BulkInsert. Property metadata for T is cached in a static array.
 */
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Reflection;
using Weighing.BLL;
using Weighing.Entity;

namespace Weighing
{
    /// <summary>
    /// 单例模式,配置时尽可能使用简单数据类型
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class OptionsHelper<T> where T : SettingModel, new()
    {
        /// <summary>
        /// The single T that every Options read returns; whatever new T() sets becomes the default
        /// written for rows not yet in the table.
        /// </summary>
        private readonly T _value = new T();

        //构造函数
        private OptionsHelper()
        {
        }

        //双重锁定
        private static OptionsHelper<T> optionsHelper = null;
        /// <summary>
        /// Guards only the first creation of the helper; later reads do not take the lock.
        /// </summary>
        private static readonly object locker = new object();

        //静态字段缓存设置类属性，提高读取效率
        private static PropertyInfo[] Properties = null;

        /// <summary>
        /// 加载配置
        /// </summary>
        public static T Options
        {
            get
            {
                // The database is read only the first time; later reads return the same object, so
                // changes made by callers stay in memory until SaveAllOptions.
                LoadFromDataBase();
                return optionsHelper._value;
            }
        }

        /// <summary>
        /// 从数据加载
        /// 单例模式下，之后读取或保存配置操作都将基于整个实例来操作，可避免多次读取数据库的情况
        /// </summary>
        private static void LoadFromDataBase()
        {
            if (optionsHelper == null)
            {
                lock (locker)
                {
                    // This second check inside the lock stops two threads that both saw null from
                    // each creating and loading a helper.
                    if (optionsHelper == null)
                    {
                        var helper = new OptionsHelper<T>();
                        //从数据库中读取配置
                        helper.ReadOptions();
                        // The field is assigned only after ReadOptions returns, so if reading
                        // throws it stays null and the next access tries again.
                        optionsHelper = helper;
                    }
                }
            }
        }

        /// <summary>
        /// 保存所有配置到数据库
        /// 会清空表重新插入
        /// </summary>
        public static int SaveAllOptions()
        {
            // Nothing has been loaded yet, so there is nothing to save and 0 is returned.
            if (optionsHelper == null)
            {
                return 0;
            }

            //只读取一次配置
            PropertyInfo[] properties = GetProperties();
            //读取存在数据库中的配置
            var sysSettings = SystemSettingsBLL.Instance.GetList(c => c.Options != string.Empty);

            foreach (var item in properties)
            {
                var fieldName = GetOptionName(item);
                if (fieldName.IsEmpty())
                {
                    continue;
                }

                var value = item.GetValue(optionsHelper._value);
                var valueType = typeof(bool);
                var valueType2 = typeof(int);
                // Null property values are skipped, so a null string leaves whatever text its row
                // already had.
                if (fieldName.IsEmpty() || value == null)
                {
                    continue;
                }

                bool isAdd = false;
                // Unlike ReadOptions this match is case-sensitive, so a row whose name differs
                // only in case is not reused and a new row is added.
                var sysSetting = sysSettings.FirstOrDefault(c => c.Options == fieldName);
                if (sysSetting == null)
                {
                    sysSetting = new SystemSettingsEntity();
                    sysSetting.Remarks = string.Empty;
                    isAdd = true;
                }

                // The runtime type of the value picks the column: bool and int go to typed
                // columns, anything else is written as text.
                var type = value.GetType();

                sysSetting.Options = fieldName;
                if (type.Equals(valueType))
                {
                    sysSetting.@bool = value.ToBool();
                }
                else if (type.Equals(valueType2))
                {
                    sysSetting.@int = value.ToInt32();
                }
                else
                {
                    sysSetting.@string = value != null ? value.ToString() : string.Empty;
                }

                if (isAdd)
                {
                    sysSettings.Add(sysSetting);
                }
            }
            // BulkInsert receives all fetched rows, with their values replaced, plus the newly
            // created ones, and its result is returned.
            return SystemSettingsBLL.Instance.BulkInsert(sysSettings);
        }

        /// <summary>
        /// 获取配置类中的配置项
        /// </summary>
        /// <returns></returns>
        private static PropertyInfo[] GetProperties()
        {
            // Reflection runs once for each closed generic type; every public property of T is
            // used, whether or not it has an OptionAttribute.
            if (Properties == null)
            {
                //这句只读取一次
                Properties = typeof(T).GetProperties();
            }
            return Properties;
        }

        /// <summary>
        /// 从数据库读取配置
        /// </summary>
        private void ReadOptions()
        {
            //只读取一次配置
            var valueType = typeof(bool);
            var valueType2 = typeof(int);
            var valueType3 = typeof(float);
            var valueType4 = typeof(double);
            var valueType5 = typeof(decimal);
            var valueType6 = typeof(string);
            PropertyInfo[] properties = GetProperties();
            // Builds an IN list from option names, e.g. ('A','B'); OptionAttribute names are used
            // where set.
            var propertyNames = $"('{string.Join("','", properties.Select(c => $"{GetOptionName(c)}"))}')";
            //读取存在数据库中的配置
            var sysSettings = SystemSettingsBLL.Instance.GetList($" Options in {propertyNames} ");
            // Rows were already filtered by name in the query, and the match below ignores case.
            foreach (var item in properties)
            {
                var fieldName = GetOptionName(item);

                var type = item.PropertyType;
                //尝试读取数据库配置
                var sysSetting = sysSettings.FirstOrDefault(c => c.Options.Equals(fieldName, StringComparison.OrdinalIgnoreCase));

                if (sysSetting != null)
                {
                    if (type.Equals(valueType))
                    {
                        // Only a stored value that is present overwrites the default; a null
                        // column leaves the property as new T() set it.
                        if (sysSetting.@bool.HasValue)
                            item.SetValue(_value, sysSetting.@bool);
                    }
                    else if (type.Equals(valueType2))
                    {
                        if (sysSetting.@int.HasValue)
                            item.SetValue(_value, sysSetting.@int);
                    }
                    else if (type.Equals(valueType6))
                    {
                        if (sysSetting.@string != null)
                            item.SetValue(_value, sysSetting.@string);
                    }
                    else if (type.Equals(valueType3))
                    {
                        // Float, double and decimal are parsed from the string column; text that
                        // fails to parse, such as an empty string, keeps the default. Other types,
                        // long for example, are never assigned from the database.
                        if (float.TryParse(sysSetting.@string, out float val))
                            item.SetValue(_value, val);
                    }
                    else if (type.Equals(valueType4))
                    {
                        if (double.TryParse(sysSetting.@string, out double val))
                            item.SetValue(_value, val);
                    }
                    else if (type.Equals(valueType5))
                    {
                        if (decimal.TryParse(sysSetting.@string, out decimal val))
                            item.SetValue(_value, val);
                    }
                }
                else
                {
                    // A missing row is built from the instance's current value: bool and int use
                    // typed columns, everything else is text, empty when null.
                    sysSetting = new SystemSettingsEntity
                    {
                        Options = fieldName
                    };
                    //添加配置
                    if (type.Equals(valueType))
                    {
                        sysSetting.@bool = item.GetValue(_value).ToBool();
                    }
                    else if (type.Equals(valueType2))
                    {
                        sysSetting.@int = item.GetValue(_value).ToInt32();
                    }
                    else
                    {
                        sysSetting.@string = item.GetValue(_value)?.ToString() ?? string.Empty;
                    }
                    // Each missing row is saved at once, one call per property, keyed by its
                    // option name.
                    SystemSettingsBLL.Instance.Save(sysSetting, sysSetting.Options);
                }

            }

        }


        /// <summary>
        /// Uses the OptionAttribute name when it is non-empty, otherwise the property name, so a
        /// property Port whose attribute names ComPort maps to the row ComPort.
        /// </summary>
        private static string GetOptionName(PropertyInfo property)
        {
            string fieldName = property.Name;
            if (Attribute.IsDefined(property, typeof(OptionAttribute)))
            {
                var attr = Attribute.GetCustomAttribute(property, typeof(OptionAttribute)) as OptionAttribute;
                var attrFieldName = attr.Name;
                if (!attrFieldName.IsEmpty())
                {
                    fieldName = attrFieldName;
                }
            }
            return fieldName;
        }
    }
}
