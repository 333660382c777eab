/*
 * Moves one month's weighing records from weight_information into weight_information_bak.
 * GetRecordList reads the rows whose OutFactoryTime and CreateTime are both set and non-empty and
 * whose CreateTime ends in the given five characters. Backup first makes sure the backup table
 * exists: on first use it copies the source table and adds a CreateTime index, and otherwise it
 * syncs the table's structure. It then inserts the rows and deletes the same filter from the
 * source inside one transaction.
 */
using Weighing.Entity;

using Dapper;
using NLog.LayoutRenderers;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using static Dapper.SqlMapper;

namespace Weighing.BLL {
    public class weight_information_bakBLL : DataDB<weight_information_bakEntity> {
        public weight_information_bakBLL() {
        }
        public static weight_information_bakBLL Instance {
            get {
                // The shared object comes from BLL.Instance<T>.Create().
                return BLL.Instance<weight_information_bakBLL>.Create();
            }
        }
        public List<weight_information_bakEntity> GetRecordList(string strMonth) {
            // Both time columns must be non-null and non-empty, so unfinished weighings are never
            // read.
            Sql sql = new Sql("SELECT * FROM weight_information WHERE OutFactoryTime IS NOT NULL AND" +
            " CreateTime IS NOT NULL AND OutFactoryTime<>'' AND CreateTime<>'' ", new object[0]);
            if (dbSet.DbType == DatabaseType.MySql) {
                // The match is a text comparison on the last five characters of CreateTime; all
                // three database branches append the same condition.
                sql.Append("AND RIGHT(CreateTime,5)=@0", new object[] { strMonth });
            } else {
                if (dbSet.DbType == DatabaseType.SQLServer) {
                    sql.Append("AND RIGHT(CreateTime,5)=@0", new object[] { strMonth });
                } else {
                    sql.Append("AND RIGHT(CreateTime,5)=@0", new object[] { strMonth });
                }
            }
            return this.db.Fetch<weight_information_bakEntity>(sql);
        }
        public void Backup(string strMonth) {
            // The rows are read before the backup table is checked and before the transaction
            // opens.
            List<weight_information_bakEntity> l_Bak = this.GetRecordList(strMonth);
            string bkTable = "weight_information_bak";
            string dateField = "CreateTime";
            // 检查并创建备份表格
            if (!this.db.ExistTable(bkTable)) {
                // The table is built from weight_information's structure; the CreateTime index is
                // added only for MySql and SQL Server.
                this.db.CopyTable("weight_information", bkTable);
                if (dbSet.DbType == DatabaseType.MySql) {
                    db.Execute("alter table "+bkTable+" add index fk_"+bkTable+"_"+dateField+" ("+dateField+");",new object[0]);
                }else if(dbSet.DbType == DatabaseType.SQLServer)
                {
                    // On SQL Server an index named fk_<table> is dropped before
                    // fk_<table>_CreateTime is created.
                    string sql = "drop index fk_" + bkTable + " on "+bkTable;
                    db.Execute(sql, new object[0]);

                    sql ="create index fk_" + bkTable + "_" + dateField + " on " + bkTable + "(" + dateField + ");";
                    db.Execute(sql, new object[0]);

                }
            }else {
                // SyncStruct brings an existing backup table in line with weight_information
                // before rows are inserted into it.
                this.db.SyncStruct("weight_information", bkTable);
            }
            DbContext dbTrans = this.db.BeginTrans();
            try {
                // iResult is the inserted row count and decides whether the delete runs.
                int iResult = dbTrans.Insert<weight_information_bakEntity>(l_Bak, string.Empty);
                if (iResult > 0) {
                    LogHelper.Trace(string.Format("备份 {0} 条记录", (object)iResult));
                    // The delete uses the same filter as the read, so only rows that were copied
                    // are removed.
                    Sql sql = new Sql("DELETE FROM weight_information WHERE OutFactoryTime IS NOT NULL AND" +
                    " CreateTime IS NOT NULL AND OutFactoryTime<>'' AND CreateTime<>'' AND ", new object[0]);
                    if (dbSet.DbType == DatabaseType.MySql) {
                        sql.Append("RIGHT(CreateTime,5)=@0", new object[] { strMonth });
                    } else if (dbSet.DbType == DatabaseType.SQLServer) {
                        sql.Append("RIGHT(CreateTime,5)=@0", new object[] { strMonth });
                    } else {
                        sql.Append("RIGHT(CreateTime,5)=@0", new object[] { strMonth });
                    }
                    iResult = dbTrans.Execute(sql);
                    LogHelper.Trace(string.Format("删除 {0} 条记录", (object)iResult));
                    // The commit comes only after both the insert and the delete have succeeded,
                    // so the copy and the removal land together.
                    dbTrans.Commit();
                } else {
                    // When nothing was inserted, for example because the month has no rows, the
                    // transaction is rolled back and the source table is left untouched.
                    dbTrans.Rollback();
                }
            } catch (Exception ex) {
                // An exception is logged, the transaction is rolled back and the exception is
                // rethrown.
                LogHelper.Error("事物失败", new object[1] { ex });
                dbTrans.Rollback();
                throw;
            }
        }
    }
}
