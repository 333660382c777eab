/*
 * Extension methods that sync an IOptions object's settable, Option-marked properties with the
 * system settings table. Load reads the existing rows and copies stored bool, int or string values
 * onto the object. Where a row's typed column is empty, Load fills it from the current property
 * value, and it inserts rows for names not yet stored. Save writes every such property back as an
 * update. A setting's key is its OptionAttribute name, or the property name when that name is
 * null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Weighing.BLL;
using Weighing.Entity;

namespace Weighing
{
	/// <summary>
	/// 扩展方法
	/// </summary>
	public static class OptionsHelper
	{

		/// <summary>
		/// Both methods reach the database through this one accessor, so they share the same
		/// SystemSettingsBLL instance.
		/// </summary>
		private static SystemSettingsBLL _options()
		{
			return SystemSettingsBLL.Instance;
		}

		/// <summary>
		/// 从数据库中加载服务配置
		/// </summary>
		/// <returns></returns>
		public static int Load(this IOptions options)
		{
			// Stays -1 only when options is null; otherwise it becomes the count of matching
			// properties, not the number of rows written.
			int cnt = -1;
			//读取服务配置
			if (options != null)
			{

				List<SystemSettingsEntity> sysSettings = _options().GetList();

				List<SystemSettingsEntity> newSysSettings = new List<SystemSettingsEntity>();
				List<SystemSettingsEntity> updSysSettings = new List<SystemSettingsEntity>();

                // Only settable properties marked [Option] are settings; the Options property is
                // left out so it is never written as a row of its own.
                IEnumerable<PropertyInfo> pInfos = options.GetType().GetProperties()
                    .Where(p => p.Name != "Options" && p.CanWrite && p.IsDefined(typeof(OptionAttribute), true));
                cnt = pInfos.Count();
                foreach (PropertyInfo item in pInfos)
				{
					// A null attribute name falls back to the property name, but an empty or blank
					// one skips the property entirely.
					var fieldName2 = item.GetCustomAttribute<OptionAttribute>()?.Name ?? item.Name;
					if (string.IsNullOrWhiteSpace(fieldName2))
						continue;

                    Type type= item.PropertyType;
                    var value = item.GetValue(options);
					// A null string becomes empty on the object and in the local value, so a newly
					// inserted row stores an empty string rather than null.
					if (value == null && type.Equals(typeof(string)))
					{
						value = string.Empty;
						item.SetValue(options, value);
					}

					// Names match without regard to case, so a stored row named port is used for a
					// property keyed Port.
					SystemSettingsEntity sysSetting = sysSettings.FirstOrDefault(s => s.Options.Equals(fieldName2, StringComparison.OrdinalIgnoreCase));

					if (sysSetting != null)
					{
						try
						{
							//替换为数据库中的配置
							if (type.Equals(typeof(bool)))
							{
								// A stored value overrides the property; when the typed column is
								// null, the row is instead filled from the property and queued for
								// update.
								if(sysSetting.@bool!=null)
                                    item.SetValue(options, sysSetting.@bool.Value);
								else
								{
									if (value != null)
									{
										//更新
										sysSetting.@bool = value.ToBoolean();
										updSysSettings.Add(sysSetting);
									}
								}
							}
							else if (type.Equals(typeof(int)))
							{
								if (sysSetting.@int != null)
                                    item.SetValue(options, sysSetting.@int);
								else
								{
									if (value != null)
									{
										//更新
										sysSetting.@int = value.ToInt32();
										updSysSettings.Add(sysSetting);
									}
								}
							}
							else
							{
								if (sysSetting.@string != null)
								{
									try
									{
										// Other types are converted from the stored text; if that
										// throws, for example "abc" for a double property, the row
										// is overwritten with the property's current value.
										var value2 = Convert.ChangeType(sysSetting.@string, type);
										item.SetValue(options, value2);
									}
									catch (Exception)
									{
										//更新
										sysSetting.@string = value != null ? value.ToString() : null;
										updSysSettings.Add(sysSetting);
									}
								}
								else if (value != null)
								{
									//更新
									sysSetting.@string = value != null ? value.ToString() : null;
									updSysSettings.Add(sysSetting);
								}
							}
						}
						catch (Exception ex)
						{
							// An error for one setting is logged and the loop goes on with the
							// next property.
							LogHelper.Error(ex.Message);
						}
					}
					else
					{
						var sysSetting2 = new SystemSettingsEntity();
						sysSetting2.Options = fieldName2;
						if (type.Equals(typeof(bool)))
						{
							sysSetting2.@bool = value.ToBoolean();
						}
						else if (type.Equals(typeof(int)))
						{
							sysSetting2.@int = value.ToInt32();
						}
						else
						{
							sysSetting2.@string = value != null ? value.ToString() : null;
						}

						newSysSettings.Add(sysSetting2);
					}
				}
				int rowCnt = 0;
				// Inserts run before updates, and each runs only when its list has rows, so fully
				// stored options cost only the initial read.
				if (newSysSettings.Count > 0)
				{
					rowCnt += _options().InsertOption(newSysSettings.ToArray());
				}
				if (updSysSettings.Count > 0)
				{
					rowCnt += _options().UpdateOption(updSysSettings.ToArray());
				}
			}

			return cnt;
		}
		/// <summary>
		/// 将配置持久化到数据库中
		/// </summary>
		/// <returns></returns>
		public static int Save(this IOptions options)
		{
			//读取服务配置
			var pInfos = options.GetType().GetProperties()
				.Where(p => p.Name != "Options" && p.CanWrite && p.IsDefined(typeof(OptionAttribute), true));

			List<SystemSettingsEntity> sysSettings = new List<SystemSettingsEntity>(); ;
			foreach (PropertyInfo item in pInfos)
			{
				var fieldName2 = item.GetCustomAttribute<OptionAttribute>()?.Name ?? item.Name;
				if (string.IsNullOrWhiteSpace(fieldName2))
					continue;

				// Unlike Load, a null string is not turned into empty here, so its row's string
				// column is set to null.
				var value = item.GetValue(options);
				var type = item.PropertyType;
				SystemSettingsEntity sysSetting = new SystemSettingsEntity();
				sysSetting.Options = fieldName2;

				// Ints and bools go to their typed columns; any other type, double or enum for
				// example, is stored as its ToString text.
				if (type.Equals(typeof(int)))
				{
					sysSetting.@int = value.ToInt32();
				}
				else if (type.Equals(typeof(bool)))
				{
					sysSetting.@bool = value.ToBoolean();
				}
				else
				{
					sysSetting.@string = value != null ? value.ToString() : null;
				}

				sysSettings.Add(sysSetting);

			}

			return _options().UpdateOption(sysSettings.ToArray());
		}

	}
}
