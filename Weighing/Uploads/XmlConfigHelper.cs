using System;
using System.Configuration;

namespace Weighing.Pribera
{
    /// <summary>
    /// Loads a settings object afresh (UpLoadGdData_YaZhuYun: "each one reloads the options").
    /// The settings types load their saved values in their own (private) constructor, so a new
    /// instance is a fresh load from the saved settings.
    /// </summary>
    public static class XmlConfigHelper
    {
        public static T Load<T>() where T : class
        {
            return (T)Activator.CreateInstance(typeof(T), true);
        }
    }

    /// <summary>
    /// Reads a key of the program's config file (appSettings), e.g. MediaPathSetting.
    /// </summary>
    public static class ConfigHelper
    {
        public static string Get(string key)
        {
            return ConfigurationManager.AppSettings[key];
        }
    }
}
