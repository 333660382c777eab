using System;
using System.Collections.Generic;
using Weighing.Entity;

namespace Weighing.BLL
{
    /// <summary>
    /// 上传文件记录（本地文件、服务器地址、图片类型）
    /// </summary>
    public class Sys_UploadBLL : DataDB<Sys_UploadEntity>
    {
        private Sys_UploadBLL()
        {
        }

        private static readonly Lazy<Sys_UploadBLL> _instance = new Lazy<Sys_UploadBLL>(() => new Sys_UploadBLL());

        public static Sys_UploadBLL Instance
        {
            get { return _instance.Value; }
        }

        /// <summary>
        /// 在一个事务中插入多条记录，返回条数
        /// </summary>
        public int BulkSave(List<Sys_UploadEntity> list)
        {
            // A null or empty list returns 0 without touching the database.
            if (list == null || list.Count == 0) return 0;
            foreach (var item in list)
            {
                // Create is called only for items with an empty F_Id. Items that already have one
                // keep it.
                if (string.IsNullOrEmpty(item.F_Id)) item.Create();
            }
            return InsertByList(list);
        }
    }

    /// <summary>
    /// 预设信息变动日志：删除或覆盖前记下原记录
    /// </summary>
    public class PresetInfoLogBLL : DataDB<PresetInfoLogEntity>
    {
        private PresetInfoLogBLL()
        {
        }

        private static readonly Lazy<PresetInfoLogBLL> _instance = new Lazy<PresetInfoLogBLL>(() => new PresetInfoLogBLL());

        public static PresetInfoLogBLL Instance
        {
            get { return _instance.Value; }
        }

        /// <summary>
        /// Returns what the insert reports, or 0 for a null entity or a failed insert.
        /// </summary>
        public int Write(PresetInfoEntity entity, PresetType presetType)
        {
            if (entity == null) return 0;
            var log = new PresetInfoLogEntity
            {
                PresetType = (int)presetType,
                TableName = PresetTypeTable.TableName(presetType),
                Content = Json.ToJson(entity),
                CreateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
            };
            // A failed insert is logged and swallowed, so it never propagates to the caller.
            try
            {
                return db.Insert(log);
            }
            catch (Exception ex)
            {
                LogHelper.Error("写预设信息日志失败：", ex);
                return 0;
            }
        }
    }
}
