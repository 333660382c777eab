/*
 * Prepares the weighing database at startup. LoadMainDatabaseVer first makes sure the current and
 * backup weighing tables and their views exist for the configured database type. It then adds
 * entity columns to the current table, fixes its character set, registers a field definition for
 * each of its columns, and sets up LED device and menu data. All SQL goes through the
 * weight_informationBLL singleton, and SysOptions.Instance decides whether backup tables are
 * involved. Table errors are logged on their own so the later steps still run, and
 * ComplementCardInfo logs its own errors too; any other failure skips the steps after it.
 */
using System;
using System.Data;
using ArxOne.MrAdvice.Annotation;
using Weighing.BLL;
using Weighing.Entity;
using WeighingComm;

namespace Weighing
{
    /// <summary>
    /// 数据库版本类
    /// </summary>
    public partial class DatabaseVer
    {
        /// <summary>
        /// Shared options singleton; its IsBackupWeighingData flag decides whether backup tables
        /// are copied in the SQL Server and Access branches, and which table the MySQL branch
        /// checks and copies.
        /// </summary>
        private SysOptions cxe = SysOptions.Instance;

        /// <summary>
        /// No column of the weighing table has been renamed in the versions this program knows,
        /// so there is nothing to carry over.
        /// </summary>
        private void LoadFieldRename()
        {
        }

        /// <summary>
        /// Adds to the current weighing table every column of weight_informationEntity it lacks.
        /// </summary>
        private void CheckWeightinformationField()
        {
            var db = weight_informationBLL.Instance.Dapper;
            // Columns come from the entity's mapping, rendered for the connection's database type.
            foreach (var column in SchemaBuilder.Columns(PocoData.ForType(typeof(weight_informationEntity)), db.DbType))
            {
                // The primary key column is skipped, so AddColumn is called once for every other
                // mapped column.
                if (!column.IsPk) db.AddColumn(weight_informationBLL.tablename, column);
            }
        }
        /// <summary>
        /// 确保拆表数据的完整性。0数据库检查直接退出
        /// </summary>
        [ExecutionPoint]
        private void EnsureSplitTables()
        {
            string sql;
            // Only SQL Server, Access and MySQL are handled; any other database type leaves the
            // tables as they are.
            switch (DatabaseHelper.DbType)
            {
                case DatabaseType.Sqlserver:
                    // object_id yields null when no object has that name in the given database and
                    // dbo schema, so the query returns one row only when the current table exists.
                    sql = "select 1 where object_id('[" + DatabaseHelper.DatabaseName + "].[dbo].[" + weight_informationBLL.tablename + "]') is not null";
                    DataTable table = BLL.weight_informationBLL.Instance.GetDataTable(sql);
                    bool haveTable = false;
                    if (table.Rows.Count > 0)
                    {
                        haveTable = true;
                    }
                    string strStructor = string.Empty;
                    if (!haveTable)
                    {
                        // When no table is found, the copy template is prepared with a {0} slot
                        // for the table name, filled in below.
                        strStructor = "SELECT TOP 0 * INTO [{0}] FROM weight_information";
                    }



                    // This is appended whether or not the table exists, so for an existing table
                    // the batch only adds the key on id. The constraint name carries the table
                    // name too: table X gives PK_weight_information_id_X, which keeps the names of
                    // the backup and current tables distinct.
                    strStructor += " ALTER Table [{0}] add CONSTRAINT PK_weight_information_id_{0} PRIMARY KEY NONCLUSTERED (id);";
                    //备份
                    if (cxe.IsBackupWeighingData)
                    {
                        // string.Format fills the {0} placeholders of the template with the
                        // backup table name.
                        BLL.weight_informationBLL.Instance.Execute(string.Format(strStructor, BackupWeighingDataBLL.tablename));
                    }
                    //当月
                    BLL.weight_informationBLL.Instance.Execute(string.Format(strStructor, weight_informationBLL.tablename));

                    ///注意：这二个不能并到一个AutoSplitTable中执行，必须分开另行生成触发器
                    //分表规则--触发器
                    strStructor = "Exec AutoSplitTable";
                    // Runs only after both table batches, so the procedure is called once the
                    // current table has been handled.
                    BLL.weight_informationBLL.Instance.Execute(strStructor);


                    //分表规则--视图
                    strStructor = "Exec AutoCreateOrUpdateViewAllWeight";
                    BLL.weight_informationBLL.Instance.Execute(strStructor);
                    break;
                case DatabaseType.Access:
                    #region
                    // If weight_information is missing, this statement throws, which ends the
                    // Access branch before any copy is made; the caller logs the error.
                    strStructor = "select Top 0 * from weight_information";
                    BLL.weight_informationBLL.Instance.Execute(strStructor);

                    // The Access template only copies the structure; unlike SQL Server, no primary
                    // key is added.
                    strStructor = "SELECT TOP 0 * INTO [{0}] FROM weight_information";
                    //备份
                    if (cxe.IsBackupWeighingData)
                    {
                        BLL.weight_informationBLL.Instance.Execute(string.Format(strStructor, BackupWeighingDataBLL.tablename));
                    }
                    //当月
                    BLL.weight_informationBLL.Instance.Execute(string.Format(strStructor, weight_informationBLL.tablename));

                    //视图
                    sql = "create view [" + weight_informationBLL.tablename + "_all] as " +
                        "select * from weight_information" +
                        " union select * from weight_information1" +
                        " union select * from weight_information2";
                    // UNION, not UNION ALL, so rows that are identical across the three tables
                    // appear once in the view.
                    BLL.weight_informationBLL.Instance.Execute(sql);

                    sql = "create view [" + BackupWeighingDataBLL.tablename + "_all] as " +
                        "select * from " + BackupWeighingDataBLL.tablename;
                    // The backup view reads only the backup table.
                    BLL.weight_informationBLL.Instance.Execute(sql);

                    #endregion
                    break;
                case DatabaseType.MySql:
                    // Holds the DDL verb, not a table name; it is reused for each of the three
                    // views.
                    string tableName = string.Empty;
                    // Choosing ALTER for an existing view lets a rerun replace its definition
                    // instead of failing on CREATE.
                    if (weight_informationBLL.Instance.ExistView("all_weight"))
                    {
                        tableName = "ALTER";
                    }
                    else
                    {
                        tableName = "CREATE";
                    }
                    // The view unions every yearly table named like 2018all_weight that exists in
                    // the current database.
                    sql = "select table_name from information_schema.tables where table_schema = database()" +
                        " and table_name regexp '^[0-9]{4}all_weight$' order by table_name";
                    DataTable yearTables = weight_informationBLL.Instance.GetDataTable(sql);
                    string strStructor2 = string.Empty;
                    // With no matching yearly table, no all_weight statement is sent at all.
                    if (yearTables != null && yearTables.Rows.Count > 0)
                    {
                        strStructor2 = tableName + " VIEW `all_weight` AS ";
                        for (int i = 0; i < yearTables.Rows.Count; i++)
                        {
                            // With tables 2018all_weight and 2019all_weight, the statement becomes
                            // "CREATE VIEW `all_weight` AS  SELECT * FROM `2018all_weight` UNION
                            // SELECT * FROM `2019all_weight`".
                            strStructor2 += (i == 0 ? " SELECT * FROM `" : " UNION SELECT * FROM `") + yearTables.Rows[i][0] + "`";
                        }
                        weight_informationBLL.Instance.Execute(strStructor2);
                    }
                    #region 自动拆表
                    string dataTableName = weight_informationBLL.tablename;
                    if (cxe.IsBackupWeighingData)
                    {
                        // With backups on, the row check and table copy below work on the backup
                        // table instead of the current one.
                        dataTableName = BackupWeighingDataBLL.tablename;
                    }
                    //验证是否存在备份表
                    if (weight_informationBLL.Instance.ExistView("backupweighingdata"))
                    {
                        tableName = "ALTER";
                    }
                    else
                    {
                        tableName = "CREATE";
                    }
                    strStructor2 = tableName + " VIEW `backupweighingdata` AS ";
                    weight_informationBLL.Instance.Execute(strStructor2);

                    if (weight_informationBLL.Instance.ExistView("backupweighingdata_all"))
                    {
                        tableName = "ALTER";
                    }
                    else
                    {
                        tableName = "CREATE";
                    }
                    strStructor2 = tableName + " VIEW `backupweighingdata_all` AS SELECT * FROM " + BackupWeighingDataBLL.tablename;
                    weight_informationBLL.Instance.Execute(strStructor2);

                    // Returns a row only when dataTableName holds at least one record; the year
                    // value itself is not read.
                    sql = "select date_format(now() ,'%Y') as now_year from " + dataTableName + " limit 1";
                    DataTable tb = weight_informationBLL.Instance.GetDataTable(sql);
                    string tableName2 = "ALTER TABLE ";
                    if (tb != null && tb.Rows.Count > 0)
                    {
                        // A table with records switches the statement to CREATE TABLE IF NOT
                        // EXISTS; an empty table keeps the ALTER TABLE prefix.
                        tableName2 = "CREATE TABLE  IF NOT EXISTS ";
                    }
                    // For a table T with records this gives "CREATE TABLE  IF NOT EXISTS  T2 like
                    // T1;", copying T1's structure into T2.
                    sql = tableName2 + " " + dataTableName + "2 like " + dataTableName + "1;";
                    weight_informationBLL.Instance.Execute(sql);
                    #endregion

                    break;
            }

        }

        /// <summary>
        /// 检查数据库
        /// </summary>
        [ExecutionPoint]
        private void LoadMainDatabaseVer()
        {
            // Stays empty; it is only passed along to the log.
            string str = string.Empty;
            try
            {
                // Tables and views are prepared first, so the field and card steps after it can
                // read the current table's columns. The MySQL split tables end in a view with no
                // query; its failure is logged and the field steps still run.
                try { EnsureSplitTables(); } catch (System.Exception ex) { LogHelper.Error("EnsureSplitTables", new object[] { ex }); }
                LoadFieldRename();
                // Runs after any rename step, so a column is only added once renames have been
                // applied.
                CheckWeightinformationField();
                weight_informationBLL.Instance.FixCharacterset();
                // Comes after the column check, so columns just added also receive field
                // definitions.
                ComplementCardInfo();
                Device_LedBLL.Instance.InitData();
                Sys_MenuBLL.Instance.InitMenu();//初始菜单

            }
            catch (System.Exception ex)
            {
                // Any exception from the steps after EnsureSplitTables lands here, and the
                // remaining steps are skipped.
                LogHelper.Error("CheckMainDatabaseVer", new object[] { str, ex });
            }
        }

        /// <summary>
        /// 补充卡片信息
        /// </summary>
        [ExecutionPoint]
        private void ComplementCardInfo()
        {
            try
            {
                // Field names are read from the current table, not from the entity, so columns
                // added outside the entity are registered too.
                string[] fields = weight_informationBLL.Instance.GetFields(weight_informationBLL.tablename);

                for (int i = 0; i < fields.Length; i++)
                {
                    string field = fields[i];
                    // Definitions are matched by FieldName alone; an existing definition is left
                    // unchanged.
                    var entity = FieldDefinitionBLL.Instance.Get(t =>
                     t.FieldName == field);
                    if (entity == null)
                    {
                        entity = new FieldDefinitionEntity();
                        entity.FieldName = field;
                        // New fields get order 200.
                        entity.forderid = 200;
                        FieldDefinitionBLL.Instance.Save(entity);
                    }
                }
                //20220803字段补全可批量修改
                if (FieldDefinitionBLL.Instance.GetList(t => t.IsBatchModify == true).Count == 0)
                {
                    // Runs only while no definition is marked for batch modify; once any is
                    // marked, later starts skip it.
                    FieldDefinitionBLL.Instance.FixBatchModify(PoundTypes.A);
                }

                //补充第二张卡 主要用于着色使用
                FieldDefinitionBLL.Instance.CheckDefinitionExtTable();
                //同步给grid组建显示视图定义
                ShowFieldsViewBLL.Instance.CheckShowFieldnExtTable();
            }
            catch (System.Exception ex)
            {
                // An exception here stops the remaining steps of this method, but the caller
                // carries on with LED and menu setup.
                LogHelper.Error("ComplementCardInfo", new object[] { ex });
            }
        }
    }
}
