/*
 * Reflection helpers for enums read a member's Description attribute, convert values to int and
 * parse strings into enum values, returning 0 or default(T) instead of throwing on bad input.
 * EnumToList combines these to list every member of an enum type with its lower-cased name and its
 * description.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace Weighing
{
    public class EnumHelper
    {
        public static string GetDescription(Enum en)
        {
            string name = en.ToString();
          
            // Undefined or combined values turn into a number or a comma list, so GetMember finds
            // nothing and the plain string, such as "5", is returned.
            MemberInfo[] mInfo = en.GetType().GetMember(en.ToString());
            if (mInfo != null && mInfo.Length > 0)
            {
                DescriptionAttribute attr = mInfo[0].GetCustomAttribute<DescriptionAttribute>(false);
                if (!string.IsNullOrWhiteSpace(attr?.Description))
                {
                    name = attr?.Description;
                }
            }
            return name;
        }

        /// <summary>
        /// 获取枚举值
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public static int GetValue<T>(T request)
        {
            if (request == null)
            {
                return 0;
            }

            try
            {
                // Boxed enums convert through IConvertible to their numeric value. Values out of
                // int range throw OverflowException and fall through to 0, which cannot be told
                // apart from a real zero.
                return Convert.ToInt32(request);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// 通过字符串获取枚举类型
        /// </summary>
        /// <typeparam name="T">枚举类型</typeparam>
        public static T GetEnumModel<T>(string enumStr)
        {
            if (string.IsNullOrEmpty(enumStr))
            {
                return default(T);
            }
            T eq;

            try
            {
                // Case is ignored and numeric text is accepted too, so "3" parses even when no
                // member has the value 3. A non-enum T makes Parse throw, giving default(T).
                eq = (T)Enum.Parse(typeof(T), enumStr, true);
            }
            catch (Exception)
            {
                eq = default(T);
            }

            return eq;
        }
        /// <summary>
        /// 通过字符串获取枚举值
        /// </summary>
        /// <typeparam name="T">枚举类型</typeparam>
        public static int GetEnumModelValue<T>(string enumStr)
        {
            return GetValue<T>(GetEnumModel<T>(enumStr));
        }

        /// <summary>
        /// 把枚举定义存储为集合数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static List<EnumModel> EnumToList<T>()
        {
            var enumType = typeof(T);
            if (!enumType.IsEnum)
                throw new ArgumentException("Type '" + enumType.Name + "' is not an desried type.")
;
            var list = new List<EnumModel>();
            foreach (Enum e in Enum.GetValues(enumType))
            {
                var name = e.ToString();
                var memo = GetDescription(e);
                list.Add(new EnumModel
                {
                    Name = name.ToLower(),
                    Description = memo
                });
            }
            return list;
        }
    }
    public class EnumModel
    {
        
        public int Index { get; set; }
       
        /// <summary>
        /// 名称
        /// </summary>  
        public string Name { get; set; }
      
        /// <summary>
        /// 备注
        /// </summary> 
        public string Description { get; set; }
    }
}
