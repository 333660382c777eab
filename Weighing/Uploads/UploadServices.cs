using System;
using System.Linq;
using System.Reflection;

namespace Weighing
{
    /// <summary>
    /// Starts the cloud sync and the platform uploader at program start:
    /// DownloadData when the cloud platform is switched on and has an address (DordadorEnable,
    /// DordadorURL), and the uploader the option CzUploadPlatform names (its value is the class
    /// name, e.g. "UpLoadFszcData"; empty = none). The uploader is taken from its static Instance
    /// when it has one, else created, and its Start() is called when it has one.
    /// </summary>
    public static class UploadServices
    {
        /// <summary>The running platform uploader (null when none is chosen).</summary>
        public static object Uploader { get; private set; }

        public static void Start()
        {
            var opt = SysOptions.Instance;
            if (opt.DordadorEnable && !string.IsNullOrWhiteSpace(opt.DordadorURL))
            {
                DownloadData.Instance.Start();
                LogHelper.Trace("DownloadData started: " + opt.DordadorURL);
            }
            Uploader = StartPlatformUploader(opt.CzUploadPlatform);
        }

        public static void Stop()
        {
            DownloadData.Instance?.Stop();
            if (Uploader != null)
            {
                Uploader.GetType().GetMethod("Stop", BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null)?.Invoke(Uploader, null);
                Uploader = null;
            }
        }

        /// <summary>Creates and starts the uploader class named by <paramref name="className"/>.</summary>
        public static object StartPlatformUploader(string className)
        {
            if (string.IsNullOrWhiteSpace(className)) return null;
            className = className.Trim();
            var type = typeof(UploadServices).Assembly.GetTypes()
                .FirstOrDefault(t => t.IsClass && !t.IsAbstract && typeof(PostBase).IsAssignableFrom(t)
                    && (t.Name == className || t.FullName == className));
            if (type == null)
            {
                LogHelper.Error("CzUploadPlatform: no uploader class named " + className);
                return null;
            }
            var instanceProp = type.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static);
            object uploader = instanceProp != null && type.IsAssignableFrom(instanceProp.PropertyType)
                ? instanceProp.GetValue(null)
                : Activator.CreateInstance(type, true);
            type.GetMethod("Start", BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null)?.Invoke(uploader, null);
            LogHelper.Trace("CzUploadPlatform: " + type.FullName + " started");
            return uploader;
        }
    }
}
