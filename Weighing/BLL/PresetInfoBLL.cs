/*
 * Reads and writes preset records (vehicle files, customers, goods, cards and settings) through
 * the inherited db object and PetaPoco-style Fetch, Execute and Insert calls. Each instance
 * resolves one table name when it is built; most instance queries put that name into the SQL,
 * while many methods name fixed PresetInfo tables directly. A recurring pattern is
 * check-then-write: look a row up by key, then update it if found or insert it if not. Expired
 * vehicle files are copied into the expired-car-file table by a second instance of this class. The
 * static GetData uses its own connection from weight_informationBLL rather than this instance's
 * db.
 */
using ArxOne.MrAdvice.Annotation;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using Weighing.Entity;

namespace Weighing.BLL
{
    /// <summary>
    /// The MrAdvice Aop attribute marks the class for advice weaving; Delete and DeleteCustInfo
    /// also carry ExecutionPoint.
    /// </summary>
    [Aop]
    public class PresetInfoBLL : DataDB<PresetInfoEntity>
    {
        /// <summary>
        /// Set once in a constructor and used by most instance SQL below; Save(object, ...) and
        /// UpdatePresetInfo take a parameter of the same name that hides it inside those methods.
        /// </summary>
        private string tableName;
        /// <summary>
        /// Passes no preset type, so the table is whatever PresetTypeTable returns for null. Unlike
        /// the typed constructor, this one does not assign dbSet.TableName.
        /// </summary>
        public PresetInfoBLL()
        {
            tableName = this.GetTableName();
        }

        public PresetInfoBLL(PresetType presetType)
        {
            tableName = this.GetTableName(presetType);
            // The base class's expression queries (Get, GetList, Delete) read the same table.
            dbSet.TableName = tableName;
        }

        #region 公开方法

        /// <summary>
        /// 根据车牌号判断车档案是否存在
        /// </summary>
        /// <param name="carNumber"></param>
        /// <returns></returns>
        public bool IsCarFileExistsByCarNumber(string carNumber)
        {
            // A blank or null plate returns false without querying.
            bool bExits = false;
            if (!string.IsNullOrWhiteSpace(carNumber))
            {
                string sql = $"select count(1) from {tableName} where Field1=@0 and IsCarFile='是'";

                if (opt.IsCarFileExpires)
                {
                    // Only applies when the IsCarFileExpires option is on. A row with no
                    // expiration always counts, and a row expiring today still counts because the
                    // comparison is >= against today's date formatted as yyyy-MM-dd.
                    sql += string.Format(" and ((ExpirationTime is not null and ExpirationTime >= '{0:yyyy-MM-dd}') or (ExpirationTime is null))", DateTime.Now);
                }
                bExits = db.ExecuteScalar<int>(sql, carNumber) > 0;
            }
            return bExits;
        }
        /// <summary>
        /// Moves expired rows: selects them, deletes them, then inserts the selected copies into
        /// the ExpiredCarFile table. Returns the number of backup rows inserted, not the number
        /// deleted, and 0 when nothing has expired.
        /// </summary>
        public int DeleteExpiredCarFile()
        {
            int iRetCode = 0;
            // Expired means a non-null ExpirationTime strictly before today. Rows expiring today
            // are kept, matching the >= test in IsCarFileExistsByCarNumber. The same clause is
            // reused so that the select and the delete name the same rows.
            string strWhereExpired = string.Format(" where ExpirationTime is not null and ExpirationTime < ('{0:yyyy-MM-dd}')", DateTime.Now);
            string selectSql = $"select * from {tableName}" + strWhereExpired;

            // Fetching before the delete is what keeps the rows available for the backup insert
            // below.
            List<PresetInfoEntity> carFileList = db.Fetch<PresetInfoEntity>(selectSql);

            if (carFileList != null && carFileList.Count() > 0)
            {
                int effectRow = db.Execute($"delete from {tableName}" + strWhereExpired);
                LogHelper.Trace($"过期车档案清除：（{effectRow}）");
                // Built with the typed constructor, so the base InsertByList and dbSet both point
                // at the expired-car-file table.
                PresetInfoBLL bak = new PresetInfoBLL(PresetType.ExpiredCarFile);
                effectRow = bak.InsertByList(carFileList);
                LogHelper.Trace($"过期车档案备份：（{effectRow}）");
                iRetCode = effectRow;
            }
            return iRetCode;
        }

        /// <summary>
        /// 获取下拉菜单
        /// </summary>
        /// <param name="associatedField">关联字段</param>
        /// <param name="model">自定义字段对象</param>
        /// <returns></returns>
        public static IEnumerable<NameCodeItem> GetData(string associatedField, FieldDefinitionEntity model)
        {
            IEnumerable<NameCodeItem> result = new NameCodeItem[0];
            string sql = string.Empty;

            try
            {
                // associatedField is expected as "dbField:desc". If the split gives fewer than two
                // parts, tmp[1] throws, the catch logs it, and the empty array from above is
                // returned.
                string[] tmp = Utils.SplitString(associatedField, ":");
                string dbField = tmp[0];
                string desc = tmp[1];
                string specialTon = string.Empty;

                if (model != null && model.IsFilterPresetInfo)
                {
                    // Used only by the default branch of the switch below.
                    specialTon = "and Field1 IS NOT NULL and Field1!=''";
                }

                // Field1, Field2 and Field3 each read a fixed table, and any other field reads
                // PresetInfo2 with the optional filter. Example: "Field5:Field2" with filtering on
                // gives select distinct Field2 as name, Field5 as code from PresetInfo2 where
                // Field2 is not null and Field2 != '' and Field1 IS NOT NULL and Field1!='' order
                // by Field2.
                switch (dbField)
                {
                    case "Field1":
                        sql = $"select distinct {desc} as name, {dbField} as code"
                              + $" from PresetInfo7 where {desc} is not null and {desc} != '' ";
                        break;
                    case "Field2":
                        sql = $"select distinct {desc} as name, {dbField} as code"
                              + $" from PresetInfo2 where {desc} is not null and {desc} != '' ";
                        break;
                    case "Field3":
                        sql = $"select distinct {desc} as name, {dbField} as code"
                              + $" from PresetInfo3 where {desc} is not null and {desc} != '' ";
                        break;
                    default:
                        sql = $"select distinct {desc} as name, {dbField} as code"
                              + $" from PresetInfo2 where {desc} is not null and {desc} != '' " + specialTon;
                        break;
                }
                sql = sql + $" order by {desc}";
                // Null name or code values become empty strings before the in-memory sort by name.
                // Select and OrderBy are deferred, so this projection runs when the caller
                // enumerates the result.
                result = weight_informationBLL.Instance.Dapper.Query<NameCodeItem>(sql).Select(c => new NameCodeItem() { code = c.code ?? string.Empty, name = c.name ?? string.Empty }).OrderBy(c => c.name);
            }
            catch (Exception ex)
            {
                LogHelper.Error("GetData", sql, ex);
            }
            return result;
        }

        public long GetSyncVersion()
        {
            // Returns the highest Field17, or 0 for an empty table or all-null values. IsNull is
            // the inherited null-function name.
            string sql = $"select Max({IsNull}(Field17,0)) from {tableName}";
            if (DatabaseHelper.DbType == DatabaseType.SqlServer)
            {
                // SQL Server gets its own form, which casts the result to bigint for the long
                // ExecuteScalar.
                sql = $"select cast(isnull(max(Field17),0) as bigint) from {tableName}";
            }
            return db.ExecuteScalar<long>(sql);
        }

        public int SaveCarInfo(CarNumberModel carModel)
        {
            LogHelper.Debug($"CarNumberModel:{Json.ToJson(carModel, ComConvert.ConstDateFormat19)}");

            PresetInfoEntity model;
            string table;
            string keyName;
            int iRetCode = 0;
            // Defaults used when carLimit is neither of the two values checked below: no
            // pre-update runs and rows go to PresetInfo3.
            table = "PresetInfo3";
            keyName = "PresetInfo2";

            if (carModel.carLimit == "移除")
            {
                keyName = "PresetInfo2";
                table = "PresetInfo3";
                db.Execute($"update {keyName} set Field18 = '', ExpirationTime = '' where Field1=@0", carModel.carNumber);
                LogHelper.Debug("移除超限车辆，车牌号：" + carModel.carNumber);
            }
            else if (carModel.carLimit == "超限")
            {
                keyName = "PresetInfo2";
                table = "PresetInfo33";
                // The over-limit case also sends the insert or update below to PresetInfo33
                // instead of PresetInfo3.
                db.Execute($"update {keyName} set Field18 = '25', ExpirationTime = '' where Field1=@0", carModel.carNumber);
                LogHelper.Debug("招商加添加超限车辆，车牌号：" + carModel.carNumber);
            }

            // Only delFlag "1" goes on to insert or update. Any other value, including empty,
            // marks the matching rows with delFlag '1'; a null delFlag is logged as empty at
            // the log call below.
            if (carModel.delFlag != "1")
            {
                // Only rows whose tableName column equals keyName, which is PresetInfo2 here, are
                // marked. The return value is the number of rows marked.
                iRetCode = db.Execute($"update {table} set delFlag = '1' where Field1=@0 and tableName = '{keyName}'", carModel.carNumber);

                LogHelper.Debug($"{table}，车牌号：" + carModel.carNumber + ", del flag=" + carModel.delFlag);
            }
            else
            {
                bool isNew = false;
                // Calls the base three-argument GetModel with keyName as the first argument and
                // the chosen table; a miss leads to an insert.
                model = GetModel(keyName, carModel.carNumber, table);
                if (model == null)
                {
                    isNew = true;
                    model = new PresetInfoEntity();
                    model.Field8 = DateTime.Now.ToString(ComConvert.ConstDateFormat19);
                }
                else
                {
                    model.Field16 = DateTime.Now.ToString(ComConvert.ConstDateFormat19);
                }
                model.Field1 = carModel.carNumber;
                model.Field2 = carModel.carNumber;
                // Only a type equal to the name of CarType.Truck maps to Truck; any other value,
                // including null, maps to Trailer. Field20 below is always Truck.
                model.Field3 = carModel.type == nameof(CarType.Truck) ? nameof(VehicleType.Truck) : nameof(VehicleType.Trailer);
                model.Field4 = carModel.consigner;
                model.Field5 = carModel.consignee;
                model.Field6 = carModel.variety;
                model.Field7 = carModel.specification;
                model.Field9 = carModel.tareWeight;
                model.Field10 = carModel.axles;
                model.Field16 = carModel.remark;
                model.Field17 = carModel.syncVersion;
                model.Field18 = carModel.delFlag;
                model.Field19 = carModel.expirationTime;
                model.Field20 = nameof(CarType.Truck);
                keyName = "PresetInfo2";

                if (isNew) // insert
                {
                    // New rows are inserted into the chosen table with PresetInfo2 as the key name
                    // and autoIncrement on. Existing rows are updated by plate number with every
                    // column GetColumns reports.
                    iRetCode = db.Insert(table, keyName, true, model, false);
                }
                else //update
                {
                    iRetCode = db.Update(table, keyName, model, carModel.carNumber, db.GetColumns(model));
                }
            }
            return iRetCode;
        }

        public PresetInfoEntity GetModel(string keyName, object keyValue)
        {
            // Looks the key up in this instance's table.
            return GetModel(keyName, keyValue, tableName);
        }

        public int GetMaxId()
        {
            // Returns 0 for an empty table.
            return db.ExecuteScalar<int>($"select {IsNull}(max(ID),0) from {tableName}");
        }

        public List<PresetInfoEntity> GetList()
        {
            // Only a where clause is passed, and the data layer builds the SELECT from the entity
            // mapping. Rows are then filtered on the tableName column matching this instance's
            // table.
            return db.Fetch<PresetInfoEntity>($"where tableName = '{tableName}'");
        }

        public void SaveList(List<PresetInfoEntity> modelList, string keyName, bool autoIncrement = false)
        {
            // keyName must be a property of PresetInfoEntity. If it is not, the method returns
            // without saving anything. Each row then gets its own lookup and its own update or
            // insert.
            var propertyInfo = typeof(PresetInfoEntity).GetProperty(keyName);
            if (propertyInfo == null)
            {
                return;
            }
            foreach (var m in modelList)
            {
                object keyValue = propertyInfo.GetValue(m);
                Save(m, this.tableName, keyName, keyValue, autoIncrement);
            }
        }

        public int Save(PresetInfoEntity model, string keyName, object keyValue, bool autoIncrement = false)
        {
            return Save(model, tableName, keyName, keyValue, autoIncrement);
        }

        /// <summary>
        /// Updates when a row with this key exists, otherwise inserts. The existence check runs
        /// against this instance's tableName, not the tableName parameter, so the two should match.
        /// A new row's ID is the table's own (autoIncrement), whatever key the row is looked up by.
        /// </summary>
        public int Save(object poco, string tableName, string keyName, object keyValue, bool autoIncrement = false)
        {
            int retCode = 0;
            if (GetModel(keyName, keyValue) != null)
            {
                // Updates every column GetColumns reports for the object, keyed by keyName and
                // keyValue.
                retCode = db.Update(tableName, keyName, poco, keyValue, db.GetColumns(poco));
            }
            else
            {
                // The insert is keyed on ID.
                retCode = db.Insert(tableName, "ID", autoIncrement, poco, true);
            }

            return retCode;
        }

        public int Insert(PresetInfoEntity model, bool autoIncrement = false)
        {
            // Inserts without a prior existence check, so a duplicate key is left to the database.
            return db.Insert(tableName, "ID", autoIncrement, model, false);
        }

        [ExecutionPoint()]
        public int Delete(int keyValue)
        {
            // With keyValue 0 or negative, only "where 1=1" remains and every row in the table is
            // deleted. Example: Delete(5) runs delete from T where 1=1 and ID = '5'.
            string sql = "delete from " + tableName + " where 1=1 ";
            if (keyValue > 0)
            {
                sql += string.Format(" and ID = '{0}'", keyValue);
            }
            return db.Execute(sql);
        }

        [ExecutionPoint()]
        public void DeleteCustInfo(string custId)
        {
            try
            {
                // First deletes the customer's rows in this table tagged with its own name, then
                // the rows in PresetInfo19 tagged PresetInfo13. If the first statement throws, the
                // second does not run. The error is logged and not rethrown.
                db.Execute($"delete from {tableName} where tableName = '{tableName}' and Field1 in (@0)", custId);
                db.Execute($"delete from PresetInfo19 where tableName = 'PresetInfo13' and Field1 in (@0)", custId);
            }
            catch (Exception ex)
            {
                LogHelper.Error("删除客户信息错误：", ex);
            }
        }

        public string GetPayTerm(string consigee)
        {
            string sql = "select Field13 from PresetInfo13 where Field1=@0";

            // Returns an empty string when there is no row or the value is null.
            return db.ExecuteScalar<string>(sql, consigee) ?? string.Empty;
        }

        public bool IsCashCustomer(string consigee)
        {
            // A blank name returns false without querying. Otherwise it counts rows in this table
            // whose Field15 is '现金' (cash).
            if (!string.IsNullOrWhiteSpace(consigee))
            {
                string sql = $"select COUNT(1) from {tableName} where Field1 = @0 and Field15 = '现金'";
                return db.ExecuteScalar<int>(sql, consigee) > 0;
            }
            return false;
        }

        public CustInfoModel GetCustInfoByName(string custName)
        {
            // The column aliases map onto CustInfoModel properties. The result is null when no row
            // matches.
            return db.FirstOrDefault<CustInfoModel>("select Field6 as 'custCode', Field3 as 'custType', Field4 as 'chargeType', Field13 as 'settleType' from PresetInfo13 where Field1=@0", custName);
        }

        /// <summary>
        /// 根据客户Id查找客户名称
        /// </summary>
        /// <param name="custId">客户idS</param>
        /// <returns>客户名称</returns>
        public string GetCustomerName(string custId)
        {
            string custName = string.Empty;
            // Tries key name PresetInfo3 first, then PresetInfo14, both in this instance's table.
            // Returns the Field2 of the first hit, or an empty string.
            var m = GetModel("PresetInfo3", custId);
            if (m != null)
            {
                custName = m.Field2;
            }
            else
            {
                m = GetModel("PresetInfo14", custId);
                if (m != null)
                {
                    custName = m.Field2;
                }
            }
            return custName;
        }
        public List<PresetInfoEntity> GetGoods()
        {
            return db.Fetch<PresetInfoEntity>("where tableName = 'PresetInfo2'");
        }

        public List<GoodsPriceModel> GetGoodsList()
        {
            // Aliases map PresetInfo19 rows tagged PresetInfo2 onto GoodsPriceModel properties.
            return db.Fetch<GoodsPriceModel>("select Field1 AS 'goodsName', Field2 AS 'goodsType', Field3 AS 'spec', Field4 AS 'grade' from PresetInfo19 where tableName = 'PresetInfo2'");
        }

        public PresetInfoEntity GetModelByGateId(string gateId, DateTime weightTime)
        {
            // weightTime is formatted to whole seconds, so Field8 must hold that exact text to
            // match.
            return db.FirstOrDefault<PresetInfoEntity>("where Field1 = @0 and Field8 = @1", gateId, weightTime.ToString("yyyy-MM-dd HH:mm:ss"));
        }

        public PresetInfoEntity GetGoodModel(string fileName)
        {
            return db.FirstOrDefault<PresetInfoEntity>("where Field1 = @0 and tableName = 'PresetInfo7'", fileName);
        }

        public void UpdateUpload(string FiledName, string content)
        {
            // content fills @0 and FiledName fills @1. Only rows tagged with this instance's table
            // name are changed.
            string sql = $@"update {tableName} set IsUpload = @0" +
                $" where tableName = '{tableName}' and Field1 = @1 ";

            db.Execute(sql, content, FiledName);
        }
        public bool IsCardLocked(string cardId)
        {
            // A card counts as locked when its row (tagged PresetInfo14) either has Field18 equal
            // to the CarManager_LimitValue setting times 100 together with Field19 '是', or has
            // Field18 '1'.
            string sql = string.Format(@"select count(1) from {0} where Field1=@0 and tableName='{1}' and ((Field18 = (select field1 * 100 from PresetInfo1 where Field1='CarManager_LimitValue') and Field19='是') or Field18='1')", tableName, "PresetInfo14");

            return db.ExecuteScalar<int>(sql, cardId) > 0;
        }

        /// <summary>
        /// 获取车辆信息列表
        /// </summary>
        /// <returns></returns>
        public List<PresetInfoEntity> GetCar()
        {
            // Reads every PresetInfo2 row, unfiltered.
            return db.Fetch<PresetInfoEntity>("select * from PresetInfo2");
        }

        public IEnumerable<CarFileViewModel> GetCarFileViewList()
        {
            // Keeps rows whose Field18 is '1' and whose Field19 is not '是'. A null Field19 is
            // treated as empty, so those rows are included.
            string sql = "select Field1 as 'CarNumber', Field5 as 'Variety', MaxGross as 'ConfigParam'"
                + $" from PresetInfo2 where {MultiLanguage.Instance.Trans("isnull(Field18, '')", "Field18")} = '1' and {IsNull}(Field19, '') != '是'";
            return db.Query<CarFileViewModel>(sql);
        }

        /// <summary>
        /// 获取货物
        /// </summary>
        /// <param name="name"></param>
        /// <param name="spec"></param>
        /// <returns></returns>
        public string GetCode(string name, string spec)
        {
            string code = string.Empty;
            // Field2 is also matched against spec, so a hit returns that value as stored. No row
            // returns an empty string.
            var m = db.FirstOrDefault<PresetInfoEntity>($"where tableName = '{tableName}' and Field1 = @0 and Field2 = @1", name, spec);
            if (m != null)
            {
                code = m.Field2;
            }
            return code;
        }
        public int ResetTareWeight(string carNumber, float tareWeight)
        {
            // Only updates existing PresetInfo2 rows for the plate and returns 0 when there are
            // none; it never inserts.
            return db.Execute($"update PresetInfo2 set Field9 = @0 where Field1=@1", tareWeight, carNumber);
        }

        public int ResetAxleWeight(string carNumber, string axle)
        {
            int retCode = 0;
            // Upsert on PresetInfo13 keyed by plate. The insert writes the plate into both Field1
            // and Field2 by reusing @0.
            if (db.ExecuteScalar<int>("select count(1) from PresetInfo13 where Field1=@0", carNumber) > 0)
            {
                retCode = db.Execute("update PresetInfo13 set Field18=@0 where Field1=@1", axle, carNumber);
            }
            else
            {
                retCode = db.Execute("insert into PresetInfo13 (Field1, Field2, Field18) values(@0, @0, @1)", carNumber, axle);
            }
            return retCode;
        }
        [Obsolete("弃用，参数过多")]
        public int SaveToCarFile(string carNumber, string consigner, string consignee, string variety, string specification, float weight, string axle)
        {
            int retCode = 0;
            // Same upsert as ResetAxleWeight with more columns. On insert, @0 is again reused for
            // Field1 and Field2.
            if (db.ExecuteScalar<int>("select count(1) from PresetInfo13 where Field1=@0", carNumber) > 0)
            {
                string sql = "update PresetInfo13 set Field4=@0,Field5=@1,Field6=@2,Field7=@3,Field9=@4,Field18=@5 where Field1=@6";
                retCode = db.Execute(sql, consigner, consignee, variety, specification, weight, axle, carNumber);
            }
            else
            {
                retCode = db.Execute("insert into PresetInfo13 (Field1, Field2, Field4, Field5, Field6, Field7, Field9, Field18) values(@0, @0, @1, @2, @3, @4, @5, @6)", carNumber, consigner, consignee, variety, specification, weight, axle);
            }
            return retCode;
        }

        public int SaveToCarFile(PresetInfo10Entity model)
        {
            int retCode = 0;
            // PresetInfo10 rows are matched by Field2, the plate. Modify receives the existing ID
            // so the update below targets that row.
            var oldModel = db.FirstOrDefault<PresetInfo10Entity>("where Field2 = @0", model.Field2);
            if (oldModel == null)
            {
                model.Create();
                retCode = db.Insert(model);
            }
            else
            {
                model.Modify(oldModel.ID);
                var columns = db.GetColumns(model);
                retCode = db.Update(model, oldModel.ID, columns);
            }
            return retCode;
        }

        public int InsertPresetInfo10(string carNumber, float weight)
        {
            // Inserts a row with fixed literal values only when the plate is absent, and returns 0
            // otherwise.
            int iCount = db.ExecuteScalar<int>("select count(1) from PresetInfo10 where field2=@0", carNumber);
            if (iCount == 0)
            {
                return db.Execute("insert into PresetInfo10 (Field1, Field2, Field3, Field4, Field5, Field8, Field9) values (@0, @1, '是', '客户10', '货物10', '1', @2)", carNumber, carNumber, weight);
            }
            return 0;
        }

        public bool GetTareWeight(string carNumber, out float weight)
        {
            weight = 0;
            string sql = "select Field9 from PresetInfo2 where Field1 = @0";
            var dt = db.GetDataTable(sql, carNumber);
            // True means a row exists, even if Field9 does not parse. Example: "15.5" gives true
            // and 15.5, while a null Field9 turns into "" via ToString, fails to parse, and gives
            // true and 0.
            if (dt.Rows.Count > 0)
            {
                if (float.TryParse(dt.Rows[0]["Field9"].ToString(), out float tare))
                {
                    weight = tare;
                }
                return true;
            }
            return false;
        }

        public Dictionary<string, string> GetOrificeVariety(string carNumber)
        {
            // The four keys are always present and are left empty when no shipping bill matches.
            Dictionary<string, string> retDict = new Dictionary<string, string>() { { "Field2", string.Empty }, { "Field5", string.Empty }, { "Field6", string.Empty }, { "Field7", string.Empty } };
            string sql = string.Empty;
            // Picks the newest matching bill by shipping_date, out_date, then update_time, using
            // LIMIT for MySQL and TOP for SQL Server. Other database types leave sql empty.
            switch (DatabaseHelper.DbType)
            {
                case DatabaseType.MySql:
                    sql = "SELECT vehicleno AS Field2, task_address AS Field5 , goods_name AS Field6, place_of_delivery AS Field7 FROM fc_consign_shipping_bill WHERE vehicleno = @0 and order_status = 20 order by shipping_date desc ,out_date desc , update_time desc limit 1";
                    break;
                case DatabaseType.SqlServer:
                    sql = "SELECT TOP 1 vehicleno AS Field2, task_address AS Field5 , goods_name AS Field6, place_of_delivery AS Field7 FROM fc_consign_shipping_bill WHERE vehicleno = @0 and order_status = 20 order by shipping_date desc ,out_date desc , update_time desc ";
                    break;
            }
            DataTable dt = db.GetDataTable(sql, carNumber);
            if (dt.Rows.Count > 0)
            {
                retDict["Field2"] = ConvertHelper.GetString(dt.Rows[0]["Field2"]);
                retDict["Field5"] = ConvertHelper.GetString(dt.Rows[0]["Field5"]);
                retDict["Field6"] = ConvertHelper.GetString(dt.Rows[0]["Field6"]);
                retDict["Field7"] = ConvertHelper.GetString(dt.Rows[0]["Field7"]);
            }
            return retDict;
        }

        public bool UpdatePresetInfo(int status, string carNumber, string tableName)
        {
            // Here tableName is the parameter, not the field. Returns true when at least one row
            // changed.
            int retCode = db.Execute($"update {tableName} set delFlag = @0 where Field1=@1", status, carNumber);
            return retCode > 0;
        }

        public PresetInfo6Entity GetVehicleType(string vehicleType)
        {
            string sql = "SELECT * FROM PresetInfo6 where Field1=@0";
            // Returns null when no PresetInfo6 row has this Field1.
            return db.FirstOrDefault<PresetInfo6Entity>(sql, vehicleType);
        }

        /// <summary>
        /// 生产sql语句 
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        public string GenSQLString(string table)
        {
            string strNull = string.Empty, strField = string.Empty;
            // The returned templates keep a literal "{0}" for the caller's FROM and WHERE text;
            // only the last branch builds a complete statement.
            string[] fileds = car_planBLL.Instance.GetFields(table);

            strField = string.Join(",", fileds);

            if (table == nameof(PresetInfoEntity))
            {
                // Prefixes each field with "t." and inserts a blank Field8 as the sixth column,
                // which needs at least five fields or the Insert throws. The conditions after
                // "{0}" begin with AND, so the caller's text must end in a WHERE clause.
                List<string> fieldList = strField.Split(',').Select(c => "t." + c).ToList();
                fieldList.Insert(5, "''as Field8");
                var s1 = string.Join(",", fieldList);

                // The trailing "{0} AND ..." part is a plain string, not interpolated, so the
                // braces stay literal for a later format call.
                strNull = $"SELECT {s1} ,null as ID,'{nameof(VehicleType.Truck)}' as Field20 " + "{0} AND Field18='1' AND Field19<>'是'";
            }
            else if (table == nameof(GoodsPriceEntity))
            {
                var s1 = string.Join(",", fileds);
                // Field16 is dropped from the second field list before it is joined into the
                // DISTINCT column list.
                List<string> distinctList = GoodsPriceBLL.Instance.GetFields(nameof(GoodsPriceEntity)).ToList();
                if (distinctList.Contains("Field16"))
                {
                    distinctList.Remove("Field16");
                }
                var s2 = string.Join(",", distinctList);
                strNull = "SELECT DISTINCT " + s1 + "," + s2 + " {0}";
            }
            else if (table == nameof(PresetInfo14Entity))
            {
                // Keeps cards with Field19 '是', a Field18 at the limit setting or '1', a Field21
                // of today or later or blank, and a tableName matching the argument.
                // format(getdate(), ...) is SQL Server syntax.
                strNull = "SELECT " + strField + ", null as ID, " + $"'{nameof(VehicleType.Truck)}'" + $"as Field20" + " {0} AND Field19='是' AND ((Field18 = (select field1 * 100 from PresetInfo1 where Field1 = 'CarManager_LimitValue')) or Field18 = '1') AND ((Field21 >= format(getdate(), 'yyyy-MM-dd') OR " + IsNull + "(Field21, '') = '')) AND tableName = '" + table + "'";
            }
            else
            {
                // Example: a table X with fields A,B gives SELECT A,B, null as ID, 'Trailer' as
                // Field20 from X.
                strNull = $"SELECT {strField}, null as ID, " + $"'{nameof(VehicleType.Trailer)}'" + $" as Field20 from " + table;
            }
            return strNull;
        }

        /// <summary>
        /// 判断是否允许超载货物
        /// </summary>
        /// <param name="goodsName">货物名称</param>
        /// <returns>允许超载返回true，不允许超载返回false</returns>
        public bool IsOverloadableGoods(string goodsName)
        {
            bool bIsOverloadableGoods = false;
            try
            {
                string sql = $@"SELECT Field16 FROM PresetInfo7 WHERE Field1 = @0";

                string sRet = db.ExecuteScalar<string>(sql, goodsName);
                // Only an exact '是' counts. Null, any other text, no row, or an exception all give
                // false.
                if (sRet == "是")
                {
                    bIsOverloadableGoods = true;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("IsOverloadableGoods" + ex.Message);
            }
            return bIsOverloadableGoods;
        }

        /// <summary>
        /// 保存卡信息
        /// </summary>
        /// <param name="cardModel">卡对象</param>
        /// <returns></returns>
        public int SaveCardInfo(CardModel cardModel)
        {
            try
            {
                // Both the card id and the card number must be non-empty. Otherwise the method
                // returns 0.
                if (!cardModel.CardId.IsEmpty() && !cardModel.CardNo.IsEmpty())
                {
                    // Uses the base expression query, which reads dbSet.TableName. An existing
                    // card is left unchanged and the method returns 0. Only new cards are
                    // inserted, and they go in through the PresetInfo14Entity mapping.
                    var model = this.Get(c => c.Field1 == cardModel.CardId);
                    if (model == null)
                    {
                        PresetInfo14Entity newModel = new PresetInfo14Entity();
                        newModel.Field1 = cardModel.CardId;
                        newModel.Field2 = cardModel.CardNo;
                        newModel.Field3 = cardModel.Name;
                        return db.Insert(newModel);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("保存卡信息错误：", ex);
            }
            return 0;
        }
        #endregion

        /// <summary>
        /// 预设类型对应的表名（无类型时为 PresetInfo）
        /// </summary>
        public string GetTableName(PresetType? presetType = null)
        {
            // Resolves a name only; it does not change this instance's tableName.
            return PresetTypeTable.TableName(presetType);
        }
    }
}
