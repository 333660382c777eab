/*
 * Runs startup housekeeping on a background task. Backup archives records older than a configured
 * number of months from three tables through their business-layer classes. LocalDBBackup copies
 * the SQLite database files into a DBBak folder once per day and prunes old copies. Both run in
 * sequence on one task, so a slow archive delays the file copy.
 */
using Weighing.BLL;
using Weighing.Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Weighing
{
    /// <summary>
    /// 数据库维护
    /// </summary>
    public static class Maintenance
    {

        /// <summary>
        /// Held around each table's lookup and backup, so concurrent Backup calls cannot process a
        /// table at the same moment.
        /// </summary>
        private static readonly object _mutex = new object();

        /// <summary>
        /// 开始执行系统维护
        /// </summary>
        public static void RunStartingTask()
        {
            // Task.Run returns at once, so startup continues while this runs. An exception from
            // Backup is not caught here and ends the task before LocalDBBackup runs.
            Task.Run(() =>
            {
                Backup();
                LocalDBBackup();
            });
        }

        /// <summary>
        /// 有效数据备份
        /// </summary>
        public static void Backup()
        {
            var options = SysOptions.Instance;
            if (options.IsBackupWeighingData)
            {
                LogHelper.Trace("开启有效数据备份！");
                //备份设定月数之前的部分数据
                DateTime dateTime = DateTime.Now;
                // Goes back BackupWeighingMonth months from now. For example, a setting of 3 on a
                // day in May yields February of the same year in yyyy-MM form.
                dateTime = dateTime.AddMonths(options.BackupWeighingMonth * -1);
                string month = dateTime.ToString("yyyy-MM");
                var backList = new List<BackupModel>();
                backList.Add(new BackupModel
                {
                    TableName = "t_car_in_out_records",
                    KeyName = "fd_id",
                    DateField = "createTime",
                });
                backList.Add(new BackupModel
                {
                    TableName = "car_plan",
                    KeyName = "No",
                    DateField = "PDT",
                });
                backList.Add(new BackupModel
                {
                    TableName = "order_info",
                    KeyName = "No",
                    DateField = "PDT",
                });
                // Each entry names a table, its key column and its cutoff date column. The switch
                // dispatches by table name, with t_car_in_out_records handled by
                // weight_informationBLL.
                foreach (BackupModel backupModel in backList)
                {
                    lock (_mutex)
                    {
                        var tableNames = weight_informationBLL.Instance.GetRecordList(backupModel, month);
                        if (tableNames.Count > 0)
                        {
                            switch (backupModel.TableName)
                            {
                                case "t_car_in_out_records":
                                    weight_informationBLL.Instance.Backup(backupModel, tableNames, month);
                                    break;
                                case "car_plan":
                                    car_planBLL.Instance.Backup(backupModel, tableNames, month);
                                    break;
                                case "order_info":
                                    order_infoBLL.Instance.Backup(backupModel, tableNames, month);
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// sqlite数据库备份
        /// </summary>
        public static void LocalDBBackup()
        {
            bool isSqlite = DatabaseHelper.DbType == DatabaseType.Sqlite;
            // The extension is stripped from the configured path and .db is added back, so a path
            // with any extension resolves to the .db file of the same base name.
            string dbBase = Path.ChangeExtension(DatabaseHelper.DatabasePath, null);
            var backDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DBBak");
            string dbPath = dbBase + ".db"; //主数据库的路径
            string dbBackPath = dbBase + "_BAK.db"; //备份数据库的路径
            try
            {
                if (!System.IO.Directory.Exists(backDir))
                {
                    System.IO.Directory.CreateDirectory(backDir);
                }
                if (!System.IO.Directory.Exists(backDir)) return;

                string inputDate = DateTime.Today.ToString("yyyyMMdd");
                string dbDestPath = backDir + "/WeighingRecordSys_" + inputDate + ".db";
                // Copies are made only for SQLite and only when today's file is absent, so later
                // runs on the same day keep the first copy. The _BAK copy also requires its source
                // file to exist.
                if (isSqlite && !System.IO.File.Exists(dbDestPath))
                {
                    System.IO.File.Copy(dbPath, dbDestPath);
                }
                string dbDesBakPath = backDir + "/WeighingRecordSys_BAK_" + inputDate + ".db";
                if (!System.IO.File.Exists(dbDesBakPath) & isSqlite && System.IO.File.Exists(dbBackPath))
                {
                    System.IO.File.Copy(dbBackPath, dbDesBakPath);
                }
                // 删除 超过10天的 文件
                int day = 30;
                var files = FileHelper.GetFiles(backDir, "*.db", SearchOption.TopDirectoryOnly).ToList();
                // Pruning runs only when the folder holds more than 30 .db files. Each file dated
                // more than 10 days before today is then deleted.
                if (files?.Count > day)
                {
                    for (int i = 0; i < files.Count; i++)
                    {
                        // The date is the 8 characters after the first underscore in each returned
                        // name, parsed as yyyyMMdd. Names where that text is not a valid date are
                        // left in place.
                        int index = files[i].IndexOf('_') + 1;
                        if (DateTime.TryParseExact(files[i].Substring(index, 8),
                          "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None,
                          out DateTime startTime))
                        {
                            var date = DateTime.Today;
                            var timeSpan = date.Subtract(startTime);
                            if (timeSpan.TotalDays > 10)
                            {
                                System.IO.File.Delete(files[i]);
                            }
                        }
                    }
                }

                // The same 30-file threshold and 10-day rule apply to .log files in the folder.
                files = FileHelper.GetFiles(backDir, "*.log", SearchOption.TopDirectoryOnly).ToList();
                if (files != null && files.Count > day)
                {
                    for (int i = 0; i < files.Count; i++)
                    {
                        int index = files[i].IndexOf('_') + 1;
                        if (DateTime.TryParseExact(files[i].Substring(index, 8),
                          "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None,
                          out DateTime startTime))
                        {
                            var date = DateTime.Today;
                            var timeSpan = date.Subtract(startTime);
                            if (timeSpan.TotalDays > 10)
                            {
                                System.IO.File.Delete(files[i]);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any IO failure stops the remaining copy and pruning steps and is only logged.
                LogHelper.Error(e.Message);
            }
        }
    }
}
