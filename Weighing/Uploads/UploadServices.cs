using System;
using System.Data;
using System.Linq;
using System.Reflection;
using Weighing.BLL;
using Weighing.BLL.UpDownLoad;
using Weighing.BLL.VIC;

namespace Weighing
{
    /// <summary>
    /// Starts the cloud sync and the platform uploader at program start:
    /// DownloadData when the cloud platform is switched on and has an address (DordadorEnable,
    /// DordadorURL), and the uploader the option CzUploadPlatform names (its value is the class
    /// name, e.g. "UpLoadFszcData"; empty = none). The uploader is taken from its static Instance
    /// when it has one, else created, and its Start() (or XxxStart()) is called when it has one. Also the video
    /// evidence service (GDZCVideoEnabled) and the vehicle profile collector
    /// (VehicleInfoCollectionEnable; model VehicleProfileModel, "IMIBES" or the generic one).
    /// With the cloud platform on, a 60 s timer (the period of the plug-in re-upload timer) runs
    /// the cloud ticket upload: TalvoLixUploadByCenterWeight when UploadCenterWeight is set,
    /// KdYunUpload otherwise (tickets, pictures and videos, then day closings and the queue).
    /// </summary>
    public static class UploadServices
    {
        /// <summary>The running platform uploader (null when none is chosen).</summary>
        public static object Uploader { get; private set; }

        public static GDZCVideoService Video { get; private set; }

        public static AbstractVICService VehicleProfile { get; private set; }

        private static System.Timers.Timer cloudUploadTimer;
        private static int cloudUploading;

        public static void Start()
        {
            var opt = SysOptions.Instance;
            if (opt.DordadorEnable && !string.IsNullOrWhiteSpace(opt.DordadorURL))
            {
                DownloadData.Instance.Start();
                LogHelper.Trace("DownloadData started: " + opt.DordadorURL);
                cloudUploadTimer = new System.Timers.Timer(60 * 1000) { AutoReset = true };
                cloudUploadTimer.Elapsed += (s, e) => CloudUpload();
                cloudUploadTimer.Start();
            }
            try
            {
                Uploader = StartPlatformUploader(opt.CzUploadPlatform);
            }
            catch (Exception ex)
            {
                // e.g. a constructor's first scan of the database fails; the services below still start.
                LogHelper.Error("CzUploadPlatform " + opt.CzUploadPlatform + ": " + (ex.InnerException ?? ex).Message);
            }
            if (opt.GDZCVideoEnabled)
            {
                Video = new GDZCVideoService();
                Video.Start();
            }
            if (opt.VehicleInfoCollectionEnable)
            {
                VehicleProfile = VICServiceFactory.Create(opt.VehicleProfileModel);
                VehicleProfile.Start();
            }
        }

        public static void Stop()
        {
            cloudUploadTimer?.Dispose();
            cloudUploadTimer = null;
            DownloadData.Instance?.Stop();
            Video?.Stop();
            Video = null;
            VehicleProfile?.Stop();
            VehicleProfile = null;
            if (Uploader != null)
            {
                var type = Uploader.GetType();
                var stop = type.GetMethod("Stop", BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null)
                    ?? type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                        .FirstOrDefault(m => m.Name.EndsWith("Stop") && m.GetParameters().Length == 0 && m.ReturnType == typeof(void));
                stop?.Invoke(Uploader, null);
                Uploader = null;
            }
        }

        /// <summary>One pass of the cloud ticket upload (skipped while the previous pass runs).</summary>
        public static void CloudUpload()
        {
            if (System.Threading.Interlocked.Exchange(ref cloudUploading, 1) == 1) return;
            try
            {
                if (SysOptions.Instance.UploadCenterWeight)
                    TalvoLixUploadByCenterWeight.Instance.UploadWeight();
                else
                {
                    KdYunUpload.Instance.UploadWeight();
                    // the day closings not yet sent, and the car plans' queue entries and cancellations
                    KdYunUpload.Instance.consignee_settle();
                    KdYunUpload.Instance.Queue_Add();
                    KdYunUpload.Instance.Queue_Cancel();
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("云平台上传异常:" + ex.Message);
            }
            finally
            {
                System.Threading.Interlocked.Exchange(ref cloudUploading, 0);
            }
        }

        /// <summary>The column an uploader's own SQL finds the record by, where it is not serial_number.</summary>
        private static readonly System.Collections.Generic.Dictionary<string, string> RecordNumberColumns =
            new System.Collections.Generic.Dictionary<string, string> { { "UpLoadFszcData", "neworderno" }, { "UpLoadRalvolinData_JY", "WeighID" }, { "UpLoadHDWzcData", "wNumber" }, { "UpLoadRalvolinData_SZ", "CheckDataID" } };

        /// <summary>
        /// Hands a saved weighing record to the running platform uploader that takes records one by
        /// one: an uploader with entry and exit data gets UpLoadDataThread(DataRow) after the first
        /// weigh (the entry check) and UpLoadOutVehicleDataThread(DataRow) after the second (the
        /// truck leaves); one with UpLoadDataThread only gets the completed ticket after the second
        /// weigh. The row comes from the view v_&lt;uploader class&gt;, which names the record's
        /// columns as that uploader reads them; without such a view nothing is handed on. An
        /// uploader whose own SQL finds the record by another column (RecordNumberColumns) gets the
        /// record's number written into that column first. UpLoadHikVisionzcData (its upload
        /// thread, by serial number), UpLoadDgzcData (its upload by serial number, on a thread: its
        /// own scan's query text is missing) and UpLoadDGCTData (the exit record, the ticket's row)
        /// get the completed ticket after the second weigh. UpLoadZZData (its exit upload does
        /// nothing) gets the completed ticket, queued in its status table UploadState, whose row
        /// its marks write. UpLoadJyptData scans for its station's tickets: the completed ticket
        /// gets the station id (JyptStationId).
        /// </summary>
        public static void Saved(string sn, bool isFirst)
        {
            var uploader = Uploader;
            if (!isFirst && !string.IsNullOrEmpty(sn))
            {
                switch (uploader)
                {
                    case Weighing.Pribera.UpLoadHikVisionzcData hik:
                        hik.UpLoadThread(sn);
                        return;
                    case Weighing.Pribera.UpLoadDgzcData dgzc:
                        new System.Threading.Thread(() => dgzc.UpLoadData(sn)) { IsBackground = true }.Start();
                        return;
                    case Weighing.Pribera.UpLoadDGCTData dgct:
                        var ticket = weight_informationBLL.Instance.GetWeightInfo(sn);
                        if (ticket.Rows.Count > 0) dgct.AxlesThread(ticket.Rows[0]);
                        return;
                    case Weighing.Pribera.UpLoadJyptData _:
                        weight_informationBLL.Instance.UpdateField(sn, "stationid", SysOptions.Instance.JyptStationId);
                        return;
                }
            }
            var entry = uploader?.GetType().GetMethod("UpLoadDataThread", new[] { typeof(DataRow) });
            var exit = uploader is Weighing.Pribera.UpLoadZZData ? null : uploader?.GetType().GetMethod("UpLoadOutVehicleDataThread", new[] { typeof(DataRow) });
            var method = isFirst ? (exit == null ? null : entry) : exit ?? entry;
            string view = "v_" + uploader?.GetType().Name;
            if (method == null || !weight_informationBLL.Instance.ExistView(view)) return;
            if (RecordNumberColumns.TryGetValue(uploader.GetType().Name, out var column)) weight_informationBLL.Instance.UpdateField(sn, column, sn);
            if (uploader is Weighing.Pribera.UpLoadZZData) weight_informationBLL.Instance.Execute("insert into UploadState (serialNumber, uploadState) values (@0, 0)", sn);
            var table = weight_informationBLL.Instance.GetDataTable("select * from " + view + " where serial_number=@0", sn);
            if (table.Rows.Count > 0) method.Invoke(uploader, new object[] { table.Rows[0] });
        }

        /// <summary>Creates and starts the uploader class named by <paramref name="className"/>.</summary>
        public static object StartPlatformUploader(string className)
        {
            if (string.IsNullOrWhiteSpace(className)) return null;
            className = className.Trim();
            var type = typeof(UploadServices).Assembly.GetTypes()
                .FirstOrDefault(t => t.IsClass && !t.IsAbstract
                    && (t.Namespace == "Weighing.Pribera" || t.Namespace == "Weighing.BLL.UpDownLoad" || typeof(PostBase).IsAssignableFrom(t))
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
            // Start(), or the uploader's own XxxStart() (GzhyStart, HltwStart, JyptStart).
            var start = type.GetMethod("Start", BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null)
                ?? type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                    .FirstOrDefault(m => m.Name.EndsWith("Start") && m.GetParameters().Length == 0 && m.ReturnType == typeof(void));
            start?.Invoke(uploader, null);
            LogHelper.Trace("CzUploadPlatform: " + type.FullName + " started");
            return uploader;
        }
    }
}
