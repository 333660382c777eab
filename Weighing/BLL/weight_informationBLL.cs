/*
 * Stores, numbers, queries and updates weighing tickets in the weight_information table through
 * one lazily created shared instance. Most methods build SQL text, often in a separate form for
 * each database type in dbSet (MySQL, DM, SQL Server, SQLite), and run it through the inherited db
 * helper, usually looking rows up by serial_number. New tickets get their numbers from
 * GenSerialNumber, and SaveDict calls it again when an incoming serial number already exists.
 * Methods with API attributes wrap their results in ResultModel through Success and Error. Upload
 * workers poll serial numbers by state columns such as uploadZcState and uploadKdState, record
 * results with the Set/Update state methods, and the reset methods turn failed rows (state 2) back
 * to 0 so the next poll picks them up again.
 */
using Weighing.Comm;
using Weighing.Entity;
using HslCommunication;
using HslCommunication.BasicFramework;
using HslCommunication.Reflection;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Caching;
using System.Text.RegularExpressions;
using Weighing.BLL.Managers;

namespace Weighing.BLL
{
    /// <summary>
    /// db, dbSet, opt, TableName, TableOrView, IsNull, TOP, LIMIT, Get, Save, Execute and
    /// GetPageList are not declared in this class and are used as inherited members of
    /// DataDB&lt;weight_informationEntity&gt;.
    /// </summary>
    [WebApi("weight_information")]
    public class weight_informationBLL : DataDB<weight_informationEntity>
    {
        /// <summary>
        /// The constructor is private, so the only way to get an object is the Instance property
        /// below.
        /// </summary>
        private weight_informationBLL() { }

        #region 单例模式

        /// <summary>
        /// Stays null until the first read of Instance; Dispose sets it back to null so that the
        /// next read builds a new object.
        /// </summary>
        static weight_informationBLL instance = null;
        /// <summary>
        /// Shared lock object that only serialises creation of the instance.
        /// </summary>
        static readonly object locker = new object();

        public static weight_informationBLL Instance
        {
            get
            {
                // Double-checked creation: the outer test skips the lock once the object exists,
                // and the inner test stops two threads that both saw null from each building their
                // own object.
                if (instance == null)
                {
                    lock (locker)
                    {
                        if (instance == null)
                            instance = new weight_informationBLL();
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// Only drops the static reference. It releases nothing itself, and callers that kept the
        /// old object can go on using it.
        /// </summary>
        public static void Dispose()
        {
            instance = null;
        }

        #endregion

        /// <summary>
        /// 称重数据表名
        /// </summary>
        public static string tablename = "weight_information";

        /// <summary>
        /// 磅单上传（zc）状态
        /// </summary>
        public enum ZcUploadState
        {
            /// <summary>
            /// These numbers are the values written to uploadZcState: pollers select rows where it
            /// is 0 or null, 1 is written after a successful upload, and the reset methods turn 2
            /// back into 0.
            /// </summary>
            None = 0,
            Upload = 1,
            Error = 2,
        }

        /// <summary>
        /// 该车牌最近一条已完成的称重记录
        /// </summary>
        public weight_informationEntity GetLastCompletedWeighByPlate(string plate)
        {
            // A null or blank plate returns null at once, without querying the database.
            if (string.IsNullOrWhiteSpace(plate)) return null;
            // Status values are stored as the enum member's name, so the comparison is against the
            // text "complete".
            string complete = weight_statusEnum.complete.ToString();
            // The rows are sorted newest first by weighing_time, and Get takes the first one, so
            // the result is the most recently weighed completed ticket for the plate, or null if
            // there is none.
            var query = new QueryBuilder<weight_informationEntity>(sqlAdapter).From(TableOrView)
                .Where(p => p.car_number == plate && p.data_status == complete).OrderByDescing(p => p.weighing_time);
            return Get(query);
        }

        #region -- 修复字符集

        /// <summary>
        /// Moves the string columns of weight_information to the utf8mb4 character set with the
        /// utf8mb4_general_ci collation. It reads column metadata from INFORMATION_SCHEMA, builds
        /// one ALTER TABLE with a MODIFY clause for each varchar, char or text column, and runs the
        /// statements as a batch. It returns true whenever no exception is thrown, which includes
        /// the case of another database type and the case of no metadata rows, and returns false
        /// after logging any exception.
        /// </summary>
        [Execute]
        public bool FixCharacterset()
        {
            try
            {
                // Only the DM database type is altered; any other type is logged and the method
                // still returns true.
                if (dbSet.DbType == DatabaseType.DM)
                {
                    // The aliases match the FieldModel property names, so that Query can map each
                    // metadata row; the filter limits the rows to the weight_information table in
                    // the configured schema.
                    string sqlcolumns = $@"select  TABLE_NAME as TableName,COLUMN_NAME as FieldName,COLUMN_TYPE AS FieldType,CHARACTER_OCTET_LENGTH as FieldLength,IS_NULLABLE AS IsNullable,COLUMN_COMMENT AS FieldDesc,
                            TABLE_COLLATION AS Collation from INFORMATION_SCHEMA.TABLES T 
                            inner join INFORMATION_SCHEMA.COLUMNS C on T.TABLE_SCHEMA = C.TABLE_SCHEMA AND T.TABLE_NAME = C.TABLE_NAME
                            WHERE T.table_schema = '{dbSet.DbName}' AND C.TABLE_SCHEMA = '{dbSet.DbName}' AND TABLE_NAME = 'weight_information'";

                    var fielist = db.Query<FieldModel>(sqlcolumns);

                    // An empty result means no statement is built; this is logged as not executed,
                    // and the method still returns true.
                    if (fielist != null && fielist.Count() > 0)
                    {
                        LogHelper.Trace("FixCharacterset fieldsCount: " + fielist.Count().ToString());
                        // Every row carries the same table name because of the TABLE_NAME filter,
                        // so this grouping yields at most one group.
                        var tabModels = fielist.GroupBy(m => m.TableName).ToList();

                        var sqls = new List<string>();

                        foreach (var tab in tabModels)
                        {
                            if (tab.Count() > 0)
                            {
                                // Each column that is kept appends " modify <column> ... ," to
                                // this single statement for the table.
                                var sql = $@"alter table {tab.Key} ";

                                foreach (var field in tab)
                                {
                                    string fieldType = field.FieldType;
                                    string tableName = field.TableName;
                                    string fieldName = field.FieldName;
                                    var fieldLength = field.FieldLength;

                                    // Only the character types are rebuilt; for any other type the
                                    // default branch's continue moves the inner foreach to the
                                    // next column, so int or datetime columns are left out of the
                                    // statement.
                                    switch (fieldType)
                                    {
                                        case "varchar":
                                        case "char":
                                            {
                                                // The length comes from CHARACTER_OCTET_LENGTH: a
                                                // varchar column reported as 100 becomes "modify
                                                // name varchar(100) CHARACTER SET utf8mb4 COLLATE
                                                // utf8mb4_general_ci".
                                                sql += $@" modify {fieldName} {fieldType}({fieldLength}) CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci,";
                                                break;
                                            }
                                        case "text":
                                        case "mediumtext":
                                        case "longtext":
                                            {
                                                // A text column whose name contains plate_number, in
                                                // a table whose name contains car_plan, is narrowed
                                                // to varchar(50) with an empty-string default; every
                                                // other text column keeps its own text type.
                                                if (tableName.Contains("car_plan") && fieldName.Contains("plate_number"))
                                                {
                                                    sql += $@" modify {fieldName} varchar(50) CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci DEFAULT '',";
                                                }
                                                else
                                                {
                                                    sql += $@" modify {fieldName} {fieldType} CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci,";
                                                }
                                                break;
                                            }
                                        default:
                                            continue;
                                    }
                                }

                                // The trailing comma of the last MODIFY clause is cut off, and a
                                // semicolon ends the statement.
                                sqls.Add(sql.TrimEnd(',') + ";");
                            }
                        }

                        // All statements are written to the trace log, joined end to end, before
                        // they run.
                        LogHelper.Trace("FixCharacterset cmds: " + string.Join(string.Empty, sqls));

                        // 批量修复字符集
                        db.ExecuteSql(dbSet, sqls, 1000);

                        // Reports how many statements were sent; this is a count of tables, not of
                        // columns.
                        LogHelper.Trace($"FixCharacterset 执行了 {sqls.Count()}行SQL。");
                    }
                    else
                    {
                        LogHelper.Trace("FixCharacterset is not execute.");
                    }
                }
                else
                {
                    LogHelper.Trace($"FixCharacterset 数据库类型为 {dbSet.DbType}");
                }

                // Reached on every path that did not throw, whichever branch ran.
                return true;
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so the caller sees only the false
                // below.
                LogHelper.Error("FixCharacterset error", ex);
            }

            return false;
        }

        #endregion

        #region 插入

        /// <summary>
        /// 插入
        /// </summary>
        /// <param name="dic"></param>
        /// <param name="trans">A transaction opened by the caller on the same database, which the insert then joins.</param>
        /// <returns></returns>
        public int SaveDict(Dictionary<string, object> dic, DbContext trans = null)
        {

            #region 序列号处理

            // When the caller's serial_number already exists in the table, a new one is generated
            // from the same dictionary, so the supplier prefix can come from its consigner entry.
            // ToString is called on the value, so the key must not hold null.
            if (dic.ContainsKey("serial_number"))
            {
                string number = dic["serial_number"].ToString();
                if (Get(p => p.serial_number == number) != null)
                {
                    dic["serial_number"] = GenSerialNumber(dic);
                }
            }

            #endregion
            // The insert joins the caller's transaction when one is passed and otherwise runs on
            // db; serial_number is given as the key column, and the int result is whatever Insert
            // returns.
            return (trans ?? db).Insert(dic, TableOrView, "serial_number", false, true);
        }

        #endregion

        #region --WMS

        /// <summary>
        /// 磅站系统获取车牌称重信息（WMS）
        /// </summary>
        /// <param name="carNumber"></param>
        /// <param name="job"></param>
        /// <returns></returns>
        public DataTable GetWeighing(string carNumber, JobModel job)
        {
            // The whole job is logged as JSON before any change, which keeps the input of each
            // call on record.
            LogHelper.Trace("GetWeighing job==>\r\n" + Json.ToJson(job));

            // The base select returns the row whose id equals the job id, only while it is not
            // cancelled and its status is complete or unfinished; the enum members are written
            // into the SQL as their names.
            var sqlstr = "select * from weight_information where id=@0 and " +
                "is_cancel =0 and data_status in ('" + weight_statusEnum.complete + "','" + weight_statusEnum.unfinished + "') ";


            // Both job states cancel the plate's other local tickets before the select below runs,
            // and the select runs afterwards.
            if (job.State == "PLAN_BILL_INSERT")
            {
                // 改数据为已使用
                if (db.Execute("update weight_information set is_cancel=1 where car_number=@0 and id<>@1 ", carNumber, job.JobId) > 0)
                {
                    // The trace line is written only when the update touched at least one other
                    // row for the plate.
                    LogHelper.Trace(carNumber + "下发当前作业" + job.JobId + "，把本地历史作业改为已作废。");
                }
            }
            else if (job.State == "PLAN_BILL_USED")
            {
                // 删除作业
                if (db.Execute("update weight_information set is_cancel=1 where car_number=@0 and id<>@1", carNumber, job.JobId) > 0)
                {
                    LogHelper.Trace(carNumber + "下发当前作业" + job.JobId + "，把本地历史作业改为已作废。");
                }

                // For PLAN_BILL_USED, rows whose loading_status is 5 are also excluded. A state
                // other than the two named ones changes nothing and runs the plain select.
                sqlstr += " and loading_status<>5";
            }

            // job.JobId binds to @0; when nothing matches, the result is an empty DataTable rather
            // than null.
            return db.GetDataTable(sqlstr, job.JobId);
        }


        /// <summary>
        /// 获取称重序列号
        /// </summary>
        /// <returns></returns>
        public string GenSerialNumber(Dictionary<string, object> dic = null)
        {
            // Only holds a value when the supplier option is on; it starts as the default supplier
            // code and may be replaced by a looked-up code.
            string supplierCode;
            // The number of zero-padded digits in the counter at the end of every serial number.
            int length = opt.SerialNumberDigits;
            string prefix = string.Empty;

            // With this option on, the prefix works out as follows: with no usable consigner it is
            // DEFAULT_SUPPLIER; with a consigner that has a code it is the trimmed code; with a
            // consigner that has no code it is whatever blank value the lookup left, which adds
            // nothing to the serial number.
            if (opt.IsAddSupplierToSerialNumber)
            {
                supplierCode = PresetInfo1BLL.DEFAULT_SUPPLIER;
                if (dic != null && dic.Count() > 0)
                {
                    // TryGetValue leaves consigner null when the key is missing, and the ?. below
                    // then turns that into a null name.
                    dic.TryGetValue("consigner", out var consigner);
                    var name = consigner?.ToString();

                    if (!string.IsNullOrWhiteSpace(name))
                    {
                        // A null result from the lookup stays null here, because of the ?. before
                        // Trim.
                        supplierCode = PresetInfo1BLL.Instance.GetSupplierCodeByName(name)?.Trim();
                        if (!string.IsNullOrWhiteSpace(supplierCode))
                        {
                            prefix = supplierCode;
                        }
                        else
                        {
                            LogHelper.Error($"没有找到供应商 {name} 的编码，使用默认值");
                        }
                    }
                }

                // This assignment replaces the value set inside the branch, so supplierCode
                // decides the final prefix in every case.
                prefix = supplierCode;

            }

            // 2020年09月04日1047010P
            string constPrefix = $"{DateTime.Now:yyyyMMdd}{opt.LaneNum}{prefix}";
            // constPrefix is today's yyyyMMdd, then opt.LaneNum, then the prefix. The LIKE '%...%'
            // match with a descending text sort returns the highest existing serial number that
            // contains it.
            var sql = $@"select serial_number from weight_information where serial_number like @0 order by serial_number desc limit 1";

            var sn = db.ExecuteScalar<string>(sql, $"%{constPrefix}%");
            int i = 0;
            if (!string.IsNullOrWhiteSpace(sn))
            {
                // The last `length` characters are read as the counter: with 4 digits and a stored
                // serial ending in 0007, i is 7. Text that is not numeric throws FormatException,
                // and a serial shorter than `length` throws ArgumentOutOfRangeException.
                i = Convert.ToInt32(sn.Substring(sn.Length - length, length));
            }

            // When no matching serial number exists yet, the counter starts at 1.
            i++;

            // The "d{length}" format pads to a fixed width: 4 digits turn 8 into 0008. A counter
            // past that width just grows longer, so 9999 + 1 gives 10000.
            return constPrefix + i.ToString(string.Format("d{0}", length));
        }


        /// <summary>
        /// 获取年度序列号
        /// </summary>
        /// <returns></returns>
        public string GenYearSerial(string serial = "")
        {
            // With the option off, the argument comes back unchanged, which is an empty string
            // when nothing was passed.
            if (opt.YearSerialEnabled)
            {
                DateTime dateTime = DateTime.Now;

                string maxSerial = string.Empty;
                if (string.IsNullOrEmpty(serial))
                {
                    // Takes the year_serial of the newest row created this year, so the sequence
                    // continues across days and starts again only in a new year.
                    var sql = $@"select year_serial from {TableName} where TO_YEAR(create_time) = '{dateTime:yyyy}' order by create_time desc limit 1";

                    maxSerial = db.ExecuteScalar<string>(sql);
                }
                else
                {
                    maxSerial = serial;
                }

                int num = 0;

                // A value shorter than 13 characters, or one whose part after the first eight date
                // characters does not parse, leaves num at 0, so the sequence starts again at 1.
                if (maxSerial?.Length >= 13)
                {
                    int.TryParse(maxSerial.Substring(8), out num);
                }

                num++;

                // Six-digit padding: a previous value ending in 000041 becomes 000042. When a
                // serial is passed in, the result is the number that follows it, not the number
                // that follows the database's newest value.
                string numStr = num.ToString().PadLeft(6, '0');

                // The first eight characters are always today's date, even though the counter is
                // carried over from earlier days of the year.
                serial = $"{dateTime:yyyyMMdd}{numStr}";

                LogHelper.Trace($"GenSerialNumber 序列号序列号序列号序列号序列号序列号序列号 {serial}");
            }

            return serial;
        }


        /// <summary>
        /// 根据序列号查询
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <returns></returns>
        [HslMqttApi(HttpMethod = "POST")]
        public ResultModel GetModel(string serialNumber)
        {

            // An empty serial number is rejected before any query is run.
            if (string.IsNullOrEmpty(serialNumber))
            {
                return Error("序列号为空", null);
            }

            // Success is returned even when no row matches; the data is then null.
            var userModel = Get(p => p.serial_number == serialNumber);

            return Success("查询成功", userModel);
        }

        [TextApiAttribute("GetWeightList")]
        public ResultModel GetWeightList(string reqJson)
        {
            // These defaults stay in place when the JSON is null or carries no values, and an
            // empty startTime then ends the call with an error further down.
            Pagination pagination = new Pagination();
            string startTime, endTime;
            startTime = string.Empty;
            endTime = string.Empty;
            string sord = string.Empty;
            string carNumber = string.Empty;
            string stationid = string.Empty;
            string datastatus = string.Empty;
            try
            {
                // A parse exception returns an Error that echoes the raw request together with the
                // exception message.
                QueryModel.QueryWeightPageInfo pageInfo = Json.ToObject<QueryModel.QueryWeightPageInfo>(reqJson);
                if (pageInfo != null)
                {
                    pagination = pageInfo.pagination;
                    carNumber = pageInfo.carNumber;
                    stationid = pageInfo.stationId;
                    datastatus = pageInfo.dataStatus;

                    startTime = pageInfo.startTime;
                    endTime = pageInfo.endTime;
                    if (!string.IsNullOrEmpty(pageInfo.sord))
                        sord = pageInfo.sord;
                }
            }
            catch (Exception ex)
            {
                return Error("解析异常：" + reqJson + "，" + ex.Message, null);
            }
            // A start time is required. An end time is optional, but the time-range filter below
            // is added only when both are present.
            if (string.IsNullOrEmpty(startTime))
            {
                return Error("开始日期时间不能为空", null);
            }
            List<Where> whereList = new List<Where>();
            // Dates must pass CheckDatetimeStr, which expects month, day and year in that order.
            if (!string.IsNullOrEmpty(startTime) && !CheckDatetimeStr(startTime))
            {
                return Error("开始日期为空或者格式不正确", null);
            }
            if (!string.IsNullOrEmpty(endTime))
            {
                if (!CheckDatetimeStr(endTime))
                {
                    return Error("截止日期为空或者格式不正确", null);
                }
            }
            // With only a start time, the value is checked but no time condition is added, so the
            // query covers all dates.
            if (!string.IsNullOrEmpty(startTime) && !string.IsNullOrEmpty(endTime))
            {
                // 检查开始时间和结束时间是否超过1个月
                var timeSpan = Math.Abs((startTime.ToDateTime() - endTime.ToDateTime()).TotalDays);
                // The two times may be given in either order, because the absolute difference is
                // used; 31 days still passes and 31.5 days is rejected.
                if (timeSpan > 31)
                {
                    return Error("开始时间和截止时间不能超过30天", null);
                }

                // The Between value is both bounds joined by a comma, each converted by
                // MonthDayYearToDateTime and written in Consts.DateTimeFormat.
                whereList.Add(new Where
                {
                    Logic = LogicEnum.And,
                    Field = "weighing_time",
                    Operator = OperatorEnum.Between,
                    Value = Utils.MonthDayYearToDateTime(startTime).ToString(Consts.DateTimeFormat) + "," + Utils.MonthDayYearToDateTime(endTime).ToString(Consts.DateTimeFormat)
                });
            }

            // Station, status and plate filters are all optional exact-match conditions, joined
            // with AND and added only when non-empty.
            if (!string.IsNullOrEmpty(stationid))
            {
                whereList.Add(new Where
                {
                    Logic = LogicEnum.And,
                    Field = "station_id",
                    Operator = OperatorEnum.Equal,
                    Value = stationid ?? string.Empty
                });
            }

            if (!string.IsNullOrEmpty(datastatus))
            {
                whereList.Add(new Where
                {
                    Logic = LogicEnum.And,
                    Field = "data_status",
                    Operator = OperatorEnum.Equal,
                    Value = datastatus ?? string.Empty
                });
            }

            if (!string.IsNullOrEmpty(carNumber))
            {
                whereList.Add(new Where
                {
                    Logic = LogicEnum.And,
                    Field = "car_number",
                    Operator = OperatorEnum.Equal,
                    Value = carNumber ?? string.Empty
                });
            }
            // GetPageList receives its conditions as this serialised list of Where objects, not as
            // SQL.
            pagination.queryJson = Json.ToJson(whereList);
            // Any sort value other than asc (case-insensitive, trimmed) becomes desc, and so does
            // an empty one.
            sord = string.Equals(sord?.Trim(), "asc", StringComparison.OrdinalIgnoreCase) ? "asc" : "desc";
            pagination.sord = sord;
            // The sort column is kept only when it looks like a bare identifier, so a value such
            // as "weighing_time" passes while "a desc" falls back to serial_number.
            pagination.sidx = IsColumnName(pagination.sidx) ? pagination.sidx.Trim() : "serial_number";
            // Zero or negative rows means up to 10000 rows on one page; zero or negative page
            // numbers become page 1.
            pagination.rows = pagination.rows <= 0 ? 10000 : pagination.rows;
            pagination.page = pagination.page <= 0 ? 1 : pagination.page;
            var userModel = GetPageList(pagination);
            //根据查询json条件执行查询
            return Success("查询成功", userModel);
        }


        /// <summary>
        /// True only for text that starts with a letter or an underscore and continues with
        /// letters, digits or underscores, after trimming; "1x", "a.b" and blank values fail.
        /// </summary>
        private static bool IsColumnName(string name)
        {
            return !string.IsNullOrWhiteSpace(name) && Regex.IsMatch(name.Trim(), @"^[A-Za-z_][A-Za-z0-9_]*$");
        }

        private bool CheckDatetimeStr(string str)
        {
            // Accepts month, day and a two- or four-digit year beginning with 19 or 20, separated
            // by an optional dot, dash or slash, with day limits per month and 29 February only
            // for leap-year endings; an optional time follows as H:mm:ss or as H:mm followed by a
            // whitespace character.
            return Regex.IsMatch(str, @"^(((((((0?[13578])|(1[02]))[\.\-/]?((0?[1-9])|([12]\d)|(3[01])))|(((0?[469])|(11))[\.\-/]?((0?[1-9])|([12]\d)|(30)))|(0?2[\.\-/]?((0?[1-9])|(1\d)|(2[0-8]))))[\.\-/]?(((19)|(20))?([\d][\d])))|((0?2[\.\-/]?29)[\.\-/]?(((19)|(20))?(([02468][048])|([13579][26]))))))(\s(((0?[0-9])|(1[0-9])|(2[0-3])):([0-5]?[0-9])((\s)|(:([0-5]?[0-9])))))?$");
        }


        /// <summary>
        /// 根据车牌号查询最新的作业
        /// </summary>
        /// <param name="carNumber"></param>
        [HslMqttApi(HttpMethod = "POST")]
        public ResultModel GetCarNum(string carNumber, int rows = 10)
        {
            // An empty plate is rejected. Otherwise the result is one page of that plate's
            // tickets, highest serial number first.
            if (string.IsNullOrEmpty(carNumber))
            {
                return Error("车牌号不能为空", null);
            }


            List<Where> whereList = new List<Where>();
            whereList.Add(new Where
            {
                Logic = LogicEnum.And,
                Field = "car_number",
                Operator = OperatorEnum.Equal,
                Value = carNumber ?? string.Empty
            });

            var pagination = new Pagination();
            pagination.queryJson = Json.ToJson(whereList);
            pagination.sord = "desc";
            pagination.sidx = "serial_number";
            // Only 0 is replaced by 10; a negative count is passed through to GetPageList
            // unchanged.
            pagination.rows = rows == 0 ? 10 : rows;
            pagination.page = 1;
            var userModel = GetPageList(pagination);
            //根据查询json条件执行查询
            return Success("查询成功", userModel);
        }


        /// <summary>
        /// 图片
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <returns></returns>
        [HslMqttApi(HttpMethod = "POST")]
        public ResultModel GetPicture(string serialNumber)
        {
            // Picture data is looked up by serial number under opt.PicturePath, and every entry is
            // passed through KDImage.DecodeToBase64 before it goes into the result list.
            string[] base64List = PictureManager.GetPicturesBySerialNumber(serialNumber, opt.PicturePath);
            List<string> imgList = new List<string>();
            foreach (string base64 in base64List)
            {
                // The converted list keeps the order of the array that PictureManager returns.
                imgList.Add(KDImage.DecodeToBase64(base64));
            }

            return Success("查询成功", imgList);
        }

        /// <summary>
        /// 添加一个获取视频的方法，人同样的参数
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <returns>视频文件名text</returns>
        [HslMqttApi(HttpMethod = "POST")]
        public ResultModel GetVideo(string serialNumber)
        {
            // The video files are looked up by serial number alone.
            var videoPaths = VideoManager.GetVideoBySerialNumber(serialNumber);

            // Only the first video found is converted and returned as the data.
            if (videoPaths.Length > 0)
            {
                return Success("查询成功", KDImage.DecodeToBase64(videoPaths[0]));
            }

            // With no video the data is the empty array, so the type of the payload depends on
            // whether a file was found.
            return Success("查询成功", videoPaths);
        }




        #endregion






        #region 根据任务plan_id,更新称重任务 update_time
        /// <summary>
        /// 根据任务plan_id,更新称重任务 update_time
        /// </summary>
        /// <param name="planId"></param>
        /// <returns>返回影响行数</returns>
        public int UpdateWeighing(string planId)
        {
            // A multi-table update joins each ticket to k3_fof_phs_plan rows by plate number and
            // copies the plan's lot_no into update_time. Incomplete tickets and plans whose
            // is_used is 4 are skipped, and the number of affected rows is returned.
            return db.Execute($"UPDATE weight_information w,k3_fof_phs_plan p SET w.update_time=p.lot_no WHERE w.car_number=p.plate_number AND w.data_status NOT IN('{weight_statusEnum.incomplete}') AND p.is_used<>4 and p.id=@0", planId);
        }

        #endregion

        #region --方法1：废弃没有完成的称重记录（不打印小票的情况）

        /// <summary>
        /// 废弃没有完成的称重记录（不打印小票的情况）
        /// </summary>
        /// <param name="sn"></param>
        /// <param name="user"></param>
        /// <returns></returns>
        public int ObsoleteUndone(string sn, string user)
        {
            // The current time, formatted, is written into the SQL text as the expiry time.
            var timestamp = DateTime.Now.ToString(Consts.DateTimeFormat);
            // The row is set to expire with a fixed remark whatever its current status; the serial
            // number binds to @0 and the user to @1, and the result is the number of affected
            // rows.
            var sql = $"UPDATE weight_information SET data_status='{weight_statusEnum.expire}', weight_expire_time='{timestamp}'," +
                      $" update_user=@1, remarks='不打印超时取消' " +
                      $"WHERE serial_number=@0";

            return db.Execute(sql, sn, user);
        }

        #endregion

        #region 磅站系统获取装车单车牌称重信息
        /// <summary>
        /// 
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <param name="carNumber"></param>
        /// <returns></returns>
        [HslMqttApi(HttpMethod = "POST")]
        public ResultModel GetLoadingData(string serialNumber, string carNumber)
        {
            weight_informationEntity _weight_information = new weight_informationEntity();
            LoadingDataModel loadingdata = new LoadingDataModel();
            // Both the serial number and the plate are required, and the row must match both of
            // them.
            if (string.IsNullOrEmpty(serialNumber) || string.IsNullOrEmpty(carNumber))
            {
                return Error("输入参数不足", null);
            }

            // Get returns the first matching ticket, and no match returns an Error; the weights
            // are copied as they are, and the two times go through ToDateTime.
            _weight_information = Get(p => p.car_number == carNumber && p.serial_number == serialNumber);
            if (_weight_information == null) { return Error("查询错误", null); }

            loadingdata.grossWeight = _weight_information.gross_weight;
            loadingdata.netWeight = _weight_information.net_weight;
            loadingdata.tareWeight = _weight_information.tare_weight;

            loadingdata.grossWeightTime = _weight_information.gross_weight_time.ToDateTime();
            loadingdata.tareWeightTime = _weight_information.tare_weight_time.ToDateTime();
            loadingdata.status = _weight_information.data_status;
            return Success("查询成功", loadingdata);
        }

        #endregion

        #region 服务器读取称重数据上传
        /// <summary>
        /// 获取一段时间内称重记录列表
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public List<weight_informationEntity> GetWeighingList(string startTime, string endTime)
        {
            // Both bounds are inclusive and are passed as strings, so their format has to be one
            // the database compares correctly with create_time.
            return db.Fetch<weight_informationEntity>("select * from weight_information where create_time>=@0 and create_time<=@1", startTime, endTime);
        }

        /// <summary>
        /// 获取没上传的称重单
        /// </summary>
        /// <returns>List</returns>
        public List<weight_informationEntity> GetUploadList()
        {
            // Returns completed tickets whose is_upload is 0; the column is written after the
            // IsNull fragment.
            return db.Fetch<weight_informationEntity>($"select * from weight_information where {IsNull}is_upload=0 and data_status in ('{weight_statusEnum.complete}')");
        }

        #endregion

        #region 称重超载报警
        /// <summary>
        /// 查询超载
        /// </summary>
        /// <returns></returns>
        public DataTable GetOverloadData()
        {
            // Selects completed, non-cancelled tickets of this station weighed gross within the
            // last day, where (gross - tare)/1000 exceeds 30; gross 45000 with tare 14000 gives 31
            // and is included, while 44000 gives 30 and is not.
            var sqlStr = $@"select * from weight_information where {IsNull}is_cancel=0 and data_status in ('{weight_statusEnum.complete}') and (gross_weight-tare_weight)/1000 >30 and station_id='{opt.stationid}' and gross_weight_time >= now() - interval 1 day";
            return db.GetDataTable(sqlStr);
        }
        #endregion

        #region BLL
        #region 查询

        /// <summary>
        /// 根据车牌号码查询serial_number
        /// </summary>
        /// <param name="carNumber"></param>
        /// <returns></returns>
        public string GetModelByCarNumber(string carNumber)
        {
            // Returns the car_serial of the newest non-cancelled ticket for the plate, or an empty
            // string when the plate has none.
            var model = GetFistModelByCarNumber(carNumber);
            return model?.car_serial ?? string.Empty;
        }

        /// <summary>
        /// 根据车牌号码查询制定状态的第一个
        /// </summary>
        /// <param name="carNumber"></param>
        /// <returns></returns>
        public weight_informationEntity GetFistModelByCarNumber(string carNumber)
        {
            // Newest first by create_time; cancelled tickets are ignored.
            return db.FirstOrDefault<weight_informationEntity>($"select * from weight_information where car_number=@0 and is_cancel=0 order by create_time desc limit 1", carNumber);
        }

        /// <summary>
        /// 根据planId查询是否已使用，只查其中一条记录证明是否使用
        /// </summary>
        /// <param name="planId"></param>
        /// <returns></returns>
        public int GetUsed(string planId)
        {
            // Counts every ticket that carries this plan id in car_serial, whatever its status; 0
            // means the plan is unused.
            return db.ExecuteScalar<int>($"select count(*) from weight_information where car_serial=@0", planId);
        }

        /// <summary>
        /// 根据planId查询
        /// </summary>
        /// <param name="planId"></param>
        /// <returns></returns>
        public weight_informationEntity GetUndoneByPlanId(string planId)
        {
            // A blank plan id returns null without a query; otherwise the first unfinished ticket
            // carrying that car_serial is returned.
            if (string.IsNullOrWhiteSpace(planId)) return null;
            return Get(p => p.car_serial == planId && p.data_status == "unfinished");
        }

        /// <summary>
        /// 根据carSerial
        /// </summary>
        /// <param name="car_serial"></param>
        /// <returns></returns>
        public bool IsExistedByCarSerial(string car_serial)
        {
            // Any status counts: one matching row is enough to return true.
            var count = db.ExecuteScalar<int>($"select count(*) from weight_information where car_serial=@0", car_serial);
            return count > 0;
        }

        /// <summary>
        /// 更新弃用时间
        /// </summary>
        /// <param name="weight_expire_time"></param>
        /// <param name="serial_number"></param>
        /// <returns></returns>
        public int Update_WeightExpireTime_BySN(string weight_expire_time, string serial_number)
        {
            // The new time binds to @0 and the serial number to @1, so the argument order is the
            // reverse of the SQL's order.
            return db.Execute("update weight_information set weight_expire_time = @0 where serial_number=@1", weight_expire_time, serial_number);
        }

        /// <summary>
        /// 根据序列号获取markenno、material、zone、coil_no、net_weight
        /// </summary>
        /// <param name="sn"></param>
        /// <returns></returns>
        public weight_informationEntity GetWeightInformationBySerialNumber(string sn)
        {
            weight_informationEntity model = null;
            if (!string.IsNullOrWhiteSpace(sn))
            {
                // Only these five columns are selected, so every other property of the returned
                // entity keeps its default value.
                model = db.FirstOrDefault<weight_informationEntity>($"select markenno, material, zone, coil_no, net_weight from weight_information where serial_number=@0 limit 1", sn);
            }
            return model;
        }

        /// <summary>
        /// 查询当前日期最大批次号
        /// </summary>
        /// <param name="comparision_date"></param>
        /// <returns></returns>
        public string GetMaxLotNoByDate(string comparision_date)
        {
            // The SQL keeps non-cancelled rows with a positive net weight and a lot number,
            // excluding unfinished and expired ones, that were weighed for tare within the last
            // day. In memory, only rows whose memo19 starts with comparision_date are kept, and
            // the result is the greatest lot_no in text order, or null when none match. A memo19
            // shorter than eight characters makes Substring throw.
            return db.Query<weight_informationEntity>($"select lot_no, memo19 from weight_information where is_cancel=0 and lot_no is not null and net_weight>0 and data_status not in ('{weight_statusEnum.unfinished}','{weight_statusEnum.expire}') and tare_weight_time >=now() - interval 1 day order by tare_weight_time desc,lot_no desc").
                   Where(m => !string.IsNullOrEmpty(m.memo19) && m.memo19.Substring(0, 8) == comparision_date).Select(p => p.lot_no).Max();
        }


        /// <summary>
        /// 根据CarPlan中的失败厂商和批次号，查询第一个流水号
        /// </summary>
        /// <param name="consigner"></param>
        /// <param name="lot_no_date_part"></param>
        /// <returns></returns>
        public string GetTop1_LotNo_ByConsignerAndLotNoDatePart(string consigner, string lot_no_date_part)
        {
            var left = "LEFT";
            string sql = string.Empty;
            // SQL Server gets LEFT; every other database type gets strleft.
            if (DatabaseHelper.DbType == DatabaseType.MsSql)
            {
                left = "LEFT";
            }
            else
            {
                left = "strleft";
            }

            // LIKE '%' + part matches lot numbers that end with the given part. The result is the
            // first eight characters joined to the last three, with + used as the concatenation
            // operator.
            sql = $"select {left}(lot_no, 8) + RIGHT(lot_no,3) as last_lot_no from weight_information where lot_no LIKE @0 and consigner=@1";
            LogHelper.Customize($"GetTop1_LotNo_ByConsignerAndLotNoDatePart {sql}");
            // The consigner is trimmed before it binds, so it must not be null; ExecuteScalar
            // takes the first matching row, and no row yields an empty string.
            string no = db.ExecuteScalar<string>(sql, "%" + lot_no_date_part, consigner.Trim());
            return no ?? string.Empty;
        }

        /// <summary>
        /// 根据批次号，当天是否是第一个流水号
        /// </summary>
        /// <param name="lot_no_date_part"></param>
        /// <returns></returns>
        public bool CurrentDayIsFirstLotNo(string lot_no_date_part)
        {
            var left = "LEFT";
            string sql = string.Empty;
            if (DatabaseHelper.DbType == DatabaseType.MsSql)
            {
                left = "LEFT";
            }
            else
            {
                left = "strleft";
            }

            // True when no lot_no ends with the given part, meaning that no lot for it exists yet.
            sql = $"select count(*) from weight_information where lot_no LIKE @0";

            // The count is read as an int, and any non-zero result means a lot for that
            // date already exists.
            var count = db.ExecuteScalar<int>(sql, "%" + lot_no_date_part);
            if (count != 0) { return false; }
            else { return true; }
        }

        /// <summary>
        /// 根据plan查询最后一条称重记录
        /// </summary>
        /// <param name="planId"></param>
        /// <returns></returns>
        public weight_informationEntity GetLastWeight(string planId)
        {
            // Newest ticket for the plan by create_time, whatever its status or cancel flag.
            return db.FirstOrDefault<weight_informationEntity>($"select * from weight_information where car_serial=@0 order by create_time desc limit 1", planId);
        }
        #endregion

        public void UpdateCarPlanByMqtt(ModifyCarPlanModel planModel)
        {
            // The ticket is found by serial number; when none exists the call only logs and
            // changes nothing.
            var model = Get(p => p.serial_number == planModel.serial_number);
            if (model != null)
            {
                model.consigner = planModel.consigner;
                model.consignee = planModel.consignee;
                model.car_number = planModel.carNumber;
                model.memo1 = planModel.memo1;
                model.memo2 = planModel.memo2;
                model.memo3 = planModel.memo3;
                model.memo4 = planModel.memo4;
                model.memo5 = planModel.memo5;
                model.memo6 = planModel.memo6;

                // Save writes the whole entity back by id, and both a positive and a zero result
                // are only logged.
                if (Save(model, model.id) > 0)
                {
                    LogHelper.Debug("更新成功{0}", planModel.serial_number);
                }
                else
                {
                    LogHelper.Debug("更新失败{0}", planModel.serial_number);
                }
            }
            else
            {
                LogHelper.Debug("实体为空");
            }
        }

        public int SaveSplitBill(List<GoodsModel> list)
        {
            int res = 0;

            // Each field becomes a comma-joined list in the order of the goods list, so goods A
            // and B give variety "A,B".
            var variety = string.Join(",", list.Select(p => p.name));
            var specification = string.Join(",", list.Select(p => p.model));
            var memo11 = string.Join(",", list.Select(p => p.packing_note));
            var memo14 = string.Join(",", list.Select(p => p.price));
            var memo17 = string.Join(",", list.Select(p => p.driving_tel));
            var memo18 = string.Join(",", list.Select(p => p.driver)); 
            // First throws on an empty list; the null check that follows only covers a null first
            // element.
            var model = list.First();
            if (model != null)
            {
                // All goods are written onto the single ticket named by the first element's sn.
                var _weight = Get(p => p.serial_number == model.sn);
                if (_weight != null)
                {
                    _weight.variety = variety;
                    _weight.specification = specification;
                    _weight.memo11 = memo11;

                    _weight.memo14 = memo14;
                    // memo16 is set to "1" on every split save.
                    _weight.memo16 = "1";
                    _weight.memo17 = memo17;
                    _weight.memo18 = memo18;

                    // Both upload flags go back to 0, so the changed ticket is uploaded again on
                    // the next poll.
                    _weight.uploadZcState = 0;
                    _weight.reupload = 0;
                    res = Save(_weight, _weight.id);
                }
            }

            return res;
        }

        /// <summary>
        /// /根据sn查询称重信息
        /// </summary>
        /// <param name="serial_number"></param>
        /// <returns></returns>
        public weight_informationEntity GetModelByNo(string serial_number)
        {
            // Returns the first ticket with this serial number, or null when none exists.
            return Get(p => p.serial_number == serial_number);
        }

        /// <summary>
        /// 根据sn查询称重信息
        /// </summary>
        /// <param name="serial_number"></param>
        /// <returns></returns>
        public weight_informationEntity GetWeighInfoBySerial(string serial_number)
        {
            // Runs the same lookup as GetModelByNo.
            return Get(p => p.serial_number == serial_number);
        }

        /// <summary>
        /// 根据sn查询称重信息
        /// </summary>
        /// <param name="serial_number"></param>
        /// <returns></returns>
        public DataTable GetWeightInfo(string serial_number)
        {
            // Returns every column of the matching rows as a DataTable, which is empty when
            // nothing matches.
            return db.GetDataTable($"select * from weight_information where serial_number=@0", serial_number);
        }

        //最早称重时间
        public string GetFirstWeighing()
        {
            var sql = $"select tare_weight_time from weight_information order by tare_weight_time asc limit 1";
            // SQL Server has no LIMIT, so TOP 1 is used; both forms return the earliest
            // tare_weight_time as a string.
            if (dbSet.DbType == DatabaseType.MsSql)
            {
                sql = $"select top 1 tare_weight_time from weight_information order by tare_weight_time asc";
            }
            return db.FirstOrDefault<string>(sql);
        }

        /// <summary>
        /// 给WMS的，创建时间大于等于1个月的 剩余皮重 是没有回皮的车辆
        /// </summary>
        /// <returns></returns>
        public int GetUndoneNum(string strWhere)
        {
            // strWhere is inserted verbatim, so the caller must pass a complete SQL condition
            // written for the current database.
            var sql = $@"select count(1) from weight_information where {strWhere}";
            return db.ExecuteScalar<int>(sql);
        }

        /// <summary>
        /// 返回true代表有未完成订单，否则没有
        /// </summary>
        /// <param name="carNumber"></param>
        /// <returns></returns>
        public bool ExistsIncompletedOrder(string carNumber)
        {
            // An empty plate returns false at once.
            if (carNumber.IsEmpty()) return false;

            // With the long-time option on and a positive hour count, only unfinished tickets
            // created within that many hours count: with 24, a ticket created 30 hours ago is
            // ignored.
            if (opt.IsWeightLongTime && opt.WeightLongTime > 0)
            {
                return db.Exists<weight_informationEntity>("car_number=@0 and data_status=@1 and create_time >= @2", carNumber, "unfinished", System.DateTime.Now.AddHours(-opt.WeightLongTime).ToString(Consts.DateTimeFormat));
            }
            else
            {
                return db.Exists<weight_informationEntity>("car_number=@0 and data_status=@1", carNumber, "unfinished");
            }
        }

        /// <summary>
        /// 根据车牌号获取未完成的订单
        /// </summary>
        /// <param name="carNumber"></param>
        /// <returns></returns>
        public weight_informationEntity GetIncompletedOrderByCarNumber(string carNumber)
        {
            weight_informationEntity model = null;
            if (!string.IsNullOrWhiteSpace(carNumber))
            {
                // Uses the same hour window as ExistsIncompletedOrder, and the newest unfinished
                // ticket by create_time is returned.
                if (opt.IsWeightLongTime && opt.WeightLongTime > 0)
                {
                    string minDateStr = DateTime.Now.AddHours(-opt.WeightLongTime).ToString(Consts.DateTimeFormat);
                    // The lower bound is written into the SQL text as a formatted string; the
                    // plate binds to @0.
                    model = db.FirstOrDefault<weight_informationEntity>($"where car_number = @0 and data_status='unfinished' and create_time >= '{minDateStr}' order by create_time desc limit 1", carNumber);
                }
                else
                {
                    model = db.FirstOrDefault<weight_informationEntity>($"where car_number = @0 and data_status='unfinished' order by create_time desc limit 1", carNumber);
                }
            }

            return model;
        }

        /// <summary>
        /// 根据卡获取未完成的订单
        /// </summary>
        /// <param name="cardId"></param>
        /// <returns></returns>
        public weight_informationEntity GetIncompletedOrderByCardId(string cardId)
        {
            weight_informationEntity model = null;
            string sql = null;
            if (!string.IsNullOrWhiteSpace(cardId))
            {
                // Same rule, keyed by card_id instead of the plate; a blank card id leaves both
                // model and sql null.
                if (opt.IsWeightLongTime && opt.WeightLongTime > 0)
                {
                    string minDateStr = DateTime.Now.AddHours(-opt.WeightLongTime).ToString(Consts.DateTimeFormat);
                    sql = $"where card_id = @0 and data_status='unfinished' and create_time >= '{minDateStr}' order by create_time desc limit 1";
                    model = db.FirstOrDefault<weight_informationEntity>(sql, cardId);
                }
                else
                {
                    sql = $"where card_id = @0 and data_status='unfinished' order by create_time desc limit 1";
                    model = db.FirstOrDefault<weight_informationEntity>(sql, cardId);
                }
            }

            // The log line records the card id, the ticket as JSON and the SQL, and it is written
            // even when no query ran.
            LogHelper.Trace("GetIncompletedOrderByCardId=>CardId:" + cardId + "\r\n\tweight==>" + (model != null ? Json.ToJson(model) : null) + "," + sql);
            return model;
        }

        //根据最近的物料查当前车牌
        public string GetPreCarNumber(string goodsName, DateTime weighingTime)
        {
            string precarnumber = string.Empty;
            // Finds the newest ticket for this goods name weighed strictly before the given time
            // and returns its plate, or an empty string.
            var model = db.FirstOrDefault<weight_informationEntity>("where name=@0 and weighing_time < @1 order by weighing_time desc limit 1", goodsName, weighingTime);
            if (model != null)
            {
                precarnumber = model.car_number;
            }
            return precarnumber;
        }

        //根据车牌皮重找到主键
        public string GetSerialNumber(string carNumber, DateTime weightTime)
        {
            string serialNumber = string.Empty;
            // The tare time must match exactly; when several rows match, the newest by create_time
            // wins.
            var model = db.FirstOrDefault<weight_informationEntity>("where car_number=@0 and tare_weight_time = @1 order by create_time desc limit 1", carNumber, weightTime);
            if (model != null)
            {
                serialNumber = model.serial_number;
            }
            return serialNumber;
        }

        /// <summary>
        /// 司机通行单
        /// </summary>
        /// <param name="carNumber"></param>
        /// <param name="seconds"></param>
        /// <returns></returns>
        public DataTable GetEntranceGuard(string carNumber, int seconds = 1800)
        {
            DataTable dt = new DataTable();
            // The query differs per database type, and types other than these three return an
            // empty DataTable. Within the window of `seconds` seconds (1800 by default, which is
            // 30 minutes), the access_record subquery keeps only the single newest entry record of
            // all. The plate therefore gets entry and device columns only when that record belongs
            // to one of its tickets; otherwise those columns are null. undoneTareNum is 1 when the
            // ticket has no tare weight.
            if (dbSet.DbType == DatabaseType.MySql)
            {
                dt = db.GetDataTable("select a.*, w.driver, w.car_number,w.weighing_time,w.serial_number,1  as ShowUndoneTareModel,if(w.tare_weight is null,1,0) as undoneTareNum " +
                                     "from(SELECT w.serial_number,ar.entry_time as weighing_time,ad.device_no,ad.device_name " +
                                     "from weight_information w LEFT JOIN  " +
                                     $"(SELECT * from access_record a where a.is_entry = 1 and a.is_cancel = 0 AND a.entry_time >= DATE_SUB('{DateTime.Now.ToString(Consts.DateTimeFormat)}', INTERVAL @1 SECOND) ORDER BY entry_time DESC LIMIT 1)ar " +
                                     "ON W.serial_number = ar.serial_number " +
                                     "LEFT JOIN access_device ad ON ar.device_id = ad.id " +
                                     "WHERE w.car_number = @0 " +
                                     " ORDER BY ar.entry_time DESC " +
                                     " LIMIT 1)a left join weight_information w on a.serial_number = w.serial_number", carNumber, seconds);
            }
            else if (dbSet.DbType == DatabaseType.DM)
            {
                // DM variant: seconds are turned into days as @1/86400 and subtracted from
                // SYSDATE, and decode stands in for if().
                dt = db.GetDataTable("select a.*, w.driver, w.car_number,w.weighing_time,w.serial_number,1  as ShowUndoneTareModel,decode(w.tare_weight,null,1,0) as undoneTareNum " +
                                     "from(SELECT w.serial_number,ar.entry_time as weighing_time,ad.device_no,ad.device_name " +
                                     "from weight_information w LEFT JOIN  " +
                                     "(SELECT * from access_record a where a.is_entry = 1 and a.is_cancel = 0 AND a.entry_time >= SYSDATE - @1/86400 AND rownum = 1 ORDER BY entry_time DESC )ar " +
                                     "ON W.serial_number = ar.serial_number " +
                                     "LEFT JOIN access_device ad ON ar.device_id = ad.id " +
                                     "WHERE w.car_number = @0 " +
                                     " ORDER BY ar.entry_time DESC " +
                                     ")a left join weight_information w on a.serial_number = w.serial_number", carNumber, seconds);
            }
            else if (dbSet.DbType == DatabaseType.MsSql)
            {
                // SQL Server variant: TOP 1 replaces LIMIT, and DATEADD subtracts @1 seconds from
                // GETDATE().
                dt = db.GetDataTable("select a.*, w.driver, w.car_number,w.weighing_time,w.serial_number,1 as ShowUndoneTareModel,case when w.tare_weight is null then 1 else 0 end as undoneTareNum " +
                                     "from(SELECT top 1 w.serial_number,ar.entry_time as weighing_time,ad.device_no,ad.device_name " +
                                     "from weight_information w LEFT JOIN  " +
                                     "(SELECT top 1 * from access_record a where a.is_entry = 1 and a.is_cancel = 0 AND a.entry_time > DATEADD(second, -@1, GETDATE()) ORDER BY entry_time DESC)ar " +
                                     "ON W.serial_number = ar.serial_number " +
                                     "LEFT JOIN access_device ad ON ar.device_id = ad.id " +
                                     "WHERE w.car_number = @0 " +
                                     " ORDER BY ar.entry_time DESC " +
                                     ")a left join weight_information w on a.serial_number = w.serial_number", carNumber, seconds);
            }

            // The result is never null; unsupported database types get the empty table made at the
            // start.
            return dt;
        }

        /// <summary>
        /// 更新称重记录，添加车辆进磅时间,出磅时间，视频所在的文件位置
        /// </summary>
        /// <param name="serialNo"></param>
        /// <param name="inTime"></param>
        /// <param name="outTime"></param>
        /// <param name="efSerialNo"></param>
        /// <returns></returns>
        public bool UpdateInTimeToWeighing(string serialNo, string inTime, string outTime, string efSerialNo)
        {
            // The video reference goes into video_path. The result is true when at least one row
            // with the serial number was updated.
            return db.Execute("update weight_information set inDateTime = @0,outDateTime = @1, video_path = @2 where serial_number = @3", inTime, outTime, efSerialNo, serialNo) > 0;
        }


        #region 备用

        /// <summary>
        /// 修改空的称重记录
        /// </summary>
        /// <param name="model"></param>
        public void UpdateWeightInfo(weight_informationEntity model)
        {
            // 修改空业务记录
            var columns = db.GetColumns(model);
            // The row is matched by serial_number, and only the columns that GetColumns returns
            // for this model are written.
            db.Update("weight_information", "serial_number", model, columns);
        }

        #endregion 备用



        /// <summary>
        /// 重置皮重上传状态
        /// </summary>
        public void UpdateWeightZcStatusFromFailed()
        {
            // Turns every failed upload (2) back into pending (0), across all rows.
            db.Execute($"UPDATE weight_information SET uploadZcState=0 WHERE uploadZcState=2");
        }

        /// <summary>
        /// 更改称重信息状态
        /// </summary>
        /// <param name="serial_number"></param>
        /// <param name="status"></param>
        public void UpdateWeightStatus(string serial_number, string status)
        {
            // The status binds to @0 and the serial number to @1.
            db.Execute("update weight_information set data_status=@0 where serial_number=@1", status, serial_number);
        }

        /// <summary>
        /// 更改用友上传状态
        /// </summary>
        /// <param name="serial_number"></param>
        /// <param name="status"></param>
        public int UpdateZCStatus(string serial_number, int status, string timestamp = "")
        {
            // The positional arguments are status, serial number, current time and timestamp, so
            // @2 and @3 fill the time columns while @1 matches the serial number.
            return db.Execute($"UPDATE weight_information SET uploadZcState=@0, zc_upload_time=@2, zc_upload_timestamp=@3 WHERE serial_number=@1", status, serial_number, DateTime.Now.ToString(Consts.DateTimeFormat), timestamp);
        }

        /// <summary>
        /// 将数据同步至用友状态
        /// </summary>
        /// <param name="sn">序列号</param>
        /// <param name="state">同步状态</param>
        /// <param name="remarks">错误原因</param>
        /// <returns></returns>
        public int SetZcUploadState(string sn, int state, string remarks = "")
        {
            var modelList = new List<string>();

            // The SET list always holds the state; the remarks column is added only when remarks
            // is non-empty, so an empty remarks value leaves the old remark in place.
            modelList.Add("uploadZcState=@uploadState");
            if (!string.IsNullOrEmpty(remarks))
            {
                modelList.Add("remarks=@remarks");
            }
            // On success, zc_upload_timestamp is set from the column's own value through the
            // IsNull wrapper, so a null value is replaced by 0 and any other kept.
            if (state == 1)
            {
                modelList.Add($"zc_upload_timestamp={IsNull}(zc_upload_timestamp,0)");
            }

            // The names of the anonymous object's properties match the @-names in the SQL, which
            // lets ExecuteBySql bind them by name.
            var param = new
            {
                serialNumber = sn,
                uploadState = state,
                remarks = remarks
            };

            var model = string.Join(",", modelList);
            var sql = $"UPDATE {TableName} SET {model} WHERE serial_number=@serialNumber";

            // For example, state 2 with remarks gives "SET
            // uploadZcState=@uploadState,remarks=@remarks WHERE serial_number=@serialNumber".
            return db.ExecuteBySql(sql, param);
        }

        /// <summary>
        /// zcField is a column name written straight into the SQL, so callers pass a fixed column
        /// name and never user input.
        /// </summary>
        public int SetZcUploadState(string sn, int state, string zcField, string remarks = "")
        {
            // 上传成功后会更新主表的上传状态为1
            if (string.IsNullOrEmpty(remarks))
            {

                // Without remarks, only the chosen state column changes.
                var sql = $"UPDATE {TableName} SET {zcField}=@0 WHERE serial_number=@1";

                return db.Execute(sql, state, sn);
            }
            else
            {
                // With remarks, the serial number moves to @2, after state and remarks.
                var sql = $"UPDATE {TableName} SET {zcField}=@0, remarks=@1 WHERE serial_number=@2";

                return db.Execute(sql, state, remarks, sn);
            }
        }

        /// <summary>
        /// 更改上传状态及上传时间
        /// </summary>
        /// <param name="sn"></param>
        /// <param name="state"></param>
        /// <param name="updateTime"></param>
        /// <returns></returns>
        public int SetZcUploadStateAndTime(string sn, int state, string updateTime = null)
        {
            // 上传成功后会更新主表的上传状态为1
            string zcTimeStatement = string.Empty;
            string updateTimeStatement = string.Empty;
            // Only a successful upload (1) stamps zc_upload_time, and it takes the database's
            // now() rather than a value from the model.
            if (state == 1)
            {
                zcTimeStatement = $",zc_upload_time=now()";
            }
            // When updateTime is given, the row changes only if its update_time still equals it;
            // otherwise 0 rows are affected.
            if (!string.IsNullOrWhiteSpace(updateTime))
            {
                updateTimeStatement = " and update_time = @update_time";
            }
            // Example for state 1 with updateTime: "SET
            // uploadZcState=@uploadZcState,zc_upload_time=now() WHERE serial_number=@serial_number
            // and update_time = @update_time".
            var sql = $"UPDATE {TableName} SET uploadZcState=@uploadZcState{zcTimeStatement} WHERE serial_number=@serial_number{updateTimeStatement}";

            // The entity serves as the parameter source, so its property names have to match the
            // @-names used in the SQL.
            var model = new weight_informationEntity
            {
                serial_number = sn,
                uploadZcState = state,
                zc_upload_time = DateTime.Now,
                update_time = updateTime
            };
            return db.ExecuteBySql(sql, model);
        }

        /// <summary>
        /// 更新指定字段
        /// </summary>
        /// <param name="sn">序列号</param>
        /// <param name="field">字段</param>
        /// <param name="value">值</param>
        /// <returns></returns>
        public int UpdateField(string sn, string field, object value)
        {
            // -1 marks a blank serial number, where no query ran, so it stays distinct from 0 when
            // the update matched no row.
            int ret = -1;
            if (!string.IsNullOrWhiteSpace(sn))
            {
                // field is written into the SQL text as a column name; value binds to @0 and the
                // serial number to @1.
                var sql = $"UPDATE {TableName} SET {field}=@0 WHERE serial_number=@1";

                ret = db.Execute(sql, value, sn);
            }
            return ret;
        }

        /// <summary>
        /// 更新上传标识
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <returns></returns>
        public int UpdateIsUploadFlag(string serialNumber)
        {
            // A blank serial number returns 0 without a query.
            int ret = 0;
            if (!string.IsNullOrWhiteSpace(serialNumber))
            {
                ret = db.Execute("update weight_information set is_upload = 1 where serial_number = @0", serialNumber);
            }

            return ret;
        }

        /// <summary>
        /// 更改相片上传状态
        /// </summary>
        /// <param name="serial_number"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public int UpdateZCPictureStatus(string serial_number, int status, string timestamp = "")
        {
            // Writes uploadZcState together with the picture time, in millisecond format, and the
            // picture timestamp; the arguments are ordered status, serial number, time and
            // timestamp.
            return db.Execute($"UPDATE weight_information SET uploadZcState=@0, zc_picture_time=@2, zc_picture_timestamp=@3 WHERE serial_number=@1", status, serial_number, DateTime.Now.ToString(Consts.DateTimeFormatMs), timestamp);
        }

        /// <summary>
        /// 更新视频状态
        /// </summary>
        /// <param name="serial_number"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public int UpdateZCVideoStatus(string serial_number, int status, string timestamp = "")
        {
            // Same pattern as the picture update, but it fills the video time and timestamp
            // columns.
            return db.Execute($"UPDATE weight_information SET uploadZcState=@0, zc_video_time=@2, zc_video_timestamp=@3 WHERE serial_number=@1", status, serial_number, DateTime.Now.ToString(Consts.DateTimeFormatMs), timestamp);
        }

        /// <summary>
        /// 更改称重信息状态
        /// </summary>
        /// <param name="serial_number"></param>
        /// <param name="status"></param>
        public void UpdateStatus(string serial_number, int status, string remark)
        {
            // The integer status is written into data_status, which other queries compare with
            // text such as 'complete'; the serial number binds to @1 and the remark to @2.
            db.Execute("update weight_information set data_status=@0,remarks=@2 where serial_number=@1", status, serial_number, remark);
        }

        /// <summary>
        /// 根据车牌号查询称重信息
        /// </summary>
        /// <param name="car_number"></param>
        /// <param name="poundType"></param>
        /// <returns></returns>
        public weight_informationEntity GetWeightInfoByCarNo(string car_number, PoundTypes poundType = PoundTypes.None)
        {
            // A blank plate returns null without a query.
            if (string.IsNullOrWhiteSpace(car_number)) return null;


            weight_informationEntity model = null;
            var sql = $"where data_status='unfinished' and car_number=@0";
            var addStatement = string.Empty;
            // On SQL Server the plate is matched as a suffix with LIKE '%' + @0; elsewhere the
            // match is exact.
            if (dbSet.DbType == DatabaseType.MsSql)
            {
                sql = $"where data_status='unfinished' and car_number like '%' + @0";
            }
            else
            {
                addStatement = string.Empty;
            }
            // An empty pound_type matches any requested type; a non-empty one must contain the
            // enum member's name.
            if (poundType != PoundTypes.None)
            {
                sql += $@" AND IF(LENGTH(pound_type)>0, pound_type like '%{poundType}%', 1=1)";
            }
            // The newest unfinished ticket by create_time is taken.
            sql += $" order by create_time desc limit 1;";
            sql += addStatement;
            model = db.FirstOrDefault<weight_informationEntity>(sql, car_number);
            // When another row names this ticket's serial number in prototypal, the ticket is not
            // returned and the result is null.
            if (model != null && db.Exists<weight_informationEntity>($"where prototypal=@0", model.serial_number))
            {
                return null;
            }
            return model;
        }

        /// <summary>
        /// 根据车牌号查询最近已完成的称重信息
        /// </summary>
        /// <param name="carNumber"></param>
        /// <returns></returns>
        public weight_informationEntity GetLastCompletedWeightInfo(string carNumber)
        {
            // A blank plate returns null.
            weight_informationEntity model = null;
            if (string.IsNullOrWhiteSpace(carNumber)) return model;

            var top = "*";
            var addStatement = string.Empty;
            if (dbSet.DbType == DatabaseType.MsSql)
            {
                top = "top 1 *";
            }
            else
            {
                addStatement = string.Empty;
            }

            // Only complete or unfinished tickets created within the last two hours count, newest
            // first. On SQL Server, TOP 1 is put in front of the same LIMIT text.
            var sql = $"select {top} from weight_information where car_number=@0 and data_status in ('complete','unfinished') " +
                $"and create_time>= NOW()-interval 2 HOUR order by create_time desc limit 1;" + addStatement;
            model = db.FirstOrDefault<weight_informationEntity>(sql, carNumber);
            return model;
        }




        /// <summary>
        /// 根据进厂车牌获取最新的使用的那一单的类型
        /// </summary>
        /// <param name="carNumber"></param>
        /// <returns></returns>
        public string GetHistoryCarType(string carNumber)
        {
            // The newest active ticket for the plate, by create_time, is returned.
            var weightModel = db.FirstOrDefault<weight_informationEntity>($"select * from weight_information where {IsNull}is_cancel=0 and car_number=@0 order by create_time desc", carNumber);

            // The value returned is memo11 of that ticket, and an empty string when the plate has
            // no active ticket.
            if (weightModel != null)
            {
                return weightModel.memo11;
            }

            return string.Empty;
        }



        /// <summary>
        /// 根据进厂车牌获取最新的使用的那一单的皮重
        /// </summary>
        /// <param name="carNumber"></param>
        /// <returns></returns>
        public float GetHistoryTareWeight(string carNumber)
        {
            // An empty plate gives 0 without a query.
            if (carNumber.IsEmpty()) return 0;


            float tareWeight;
            try
            {
                // Only rows that are not cancelled and that have both a tare weight and a positive
                // tare time count, with the newest tare time first.
                var sql = @"SELECT tare_weight FROM weight_information WHERE car_number =@0 and is_cancel=0 and tare_weight is not null and tare_weight_time is not null and tare_weight_time>0 order by tare_weight_time desc LIMIT 1";
                var weight = db.ExecuteScalar<float>(sql, carNumber);
                float.TryParse(weight.ToString(), out tareWeight);
            }
            catch (Exception ex)
            {
                // Any exception is logged, and 0 is returned in place of the weight.
                LogHelper.Error("查询历史皮重发生了异常：", ex);
                tareWeight = 0;
            }

            return tareWeight;
        }

        #region 工作台统计查询

        /// <summary>
        /// 获取周、月、年的称重、送检次数
        /// </summary>
        /// <param name="time"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public long GetCount(string time, string type)
        {
            Sql sql;

            // type picks the base count: "次数" counts all tickets, "车毛" counts tickets with a tare
            // weight, and "车重" counts tickets with a positive net weight plus a tare-time
            // condition. Any other value is taken as a column of check_task that must equal
            // 'checked' on MySQL and DM, or '1' on other databases.
            switch (type)
            {
                case "次数": sql = new Sql($"select count(id) as num from weight_information where 1=1"); break;
                case "车毛": sql = new Sql($"select count(id) as num from weight_information where tare_weight is not null"); break;
                case "车重": sql = new Sql($"select count(id) as num from weight_information where net_weight > 0"); if (dbSet.DbType == DatabaseType.MsSql)
                    {
                        sql.Append($" and tare_weight_time between @0 and @1");
                    }
                    else if (dbSet.DbType == DatabaseType.MySql || dbSet.DbType == DatabaseType.DM)
                    {
                        sql.Append($" and tare_weight_time >= @0");
                    }
                    break;
                default: if (dbSet.DbType == DatabaseType.MySql || dbSet.DbType == DatabaseType.DM)
                    {
                        sql = new Sql($"select count(id) as num from check_task where {type} = 'checked'");
                    }
                    else
                    {
                        sql = new Sql($"select count(id) as num from check_task where {type} = '1'");
                    }
                    sql.Append($" and tare_weight_time >= @0"); break;
            }

            DateTime dt = DateTime.Now;

            // time adds one more tare_weight_time condition in the current database's dialect:
            // "今日" from today's date, "当月" the current yyyy-MM, "当年" the current yyyy. Any other
            // value adds no condition.
            switch (time)
            {
                case "今日":
                    {
                        if (dbSet.DbType == DatabaseType.MySql)
                        {
                            sql.Append($" and tare_weight_time >= @0", dt.ToString("yyyy-MM-dd"));
                        }
                        else if (dbSet.DbType == DatabaseType.DM)
                        {
                            sql.Append($" and tare_weight_time >= to_date(@0,'YYYY-MM-DD')", dt.ToString("yyyy-MM-dd"));
                        }
                        else if (dbSet.DbType == DatabaseType.MsSql)
                        {
                            sql.Append($" and tare_weight_time  >=@0", dt.ToString("yyyy-MM-dd"));
                        }
                        break;
                    }

                case "当月":
                    {
                        if (dbSet.DbType == DatabaseType.MySql)
                        {
                            // For "当月" on MySQL, DATE_FORMAT(tare_weight_time,'%Y-%m') must equal
                            // the current year and month, so every tare time in the month is
                            // counted.
                            sql.Append($" and DATE_FORMAT(tare_weight_time,'%Y-%m') = @0", dt.ToString("yyyy-MM"));
                        }
                        else if (dbSet.DbType == DatabaseType.DM)
                        {
                            sql.Append($" and to_char(tare_weight_time,'yyyy-mm') = @0", dt.ToString("yyyy-MM"));
                        }
                        else if (dbSet.DbType == DatabaseType.MsSql)
                        {
                            sql.Append($" and CONVERT(varchar(7), tare_weight_time, 120) = @0", dt.ToString("yyyy-MM"));
                        }

                        break;
                    }

                case "当年":
                    {
                        if (dbSet.DbType == DatabaseType.MySql)
                        {
                            sql.Append($" and DATE_FORMAT(tare_weight_time,'%Y') = @0", dt.ToString("yyyy"));
                        }
                        else if (dbSet.DbType == DatabaseType.DM)
                        {
                            sql.Append($" and to_char(tare_weight_time,'yyyy') = @0", dt.ToString("yyyy"));
                        }
                        else if (dbSet.DbType == DatabaseType.MsSql)
                        {
                            sql.Append($" and CONVERT(varchar(4), tare_weight_time, 120) = @0", dt.ToString("yyyy"));
                        }
                        break;
                    }

            }


            // The count is read as a long scalar.
            return db.ExecuteScalar<long>(sql);
        }

        /// <summary>
        /// 获取记录件数
        /// </summary>
        /// <param name="model"></param>
        /// <param name="strMonth"></param>
        /// <returns></returns>
        public long GetRecordCount(BackupModel model, string strMonth)
        {
            // Table and date column names come from the BackupModel and are joined into the SQL
            // text, so they must be plain, fixed names.
            var tableName = model.TableName;
            var dateField = model.DateField;

            // Rows are counted when the month of the date column, written yyyy-MM, equals
            // strMonth. SQL Server and DM have their own forms, and any other type uses MySQL's
            // DATE_FORMAT.
            Sql sql = new Sql("select count(1) as num from " + tableName + " T");
            if (dbSet.DbType == DatabaseType.MsSql)
            {
                sql.Append(" WHERE CONVERT(varchar(7),T." + dateField + ",120)= @0", strMonth);
            }
            else if (dbSet.DbType == DatabaseType.DM)
            {
                sql.Append(" WHERE to_char(T." + dateField + ",'yyyy-MM')= @0", strMonth);
            }
            else
            {
                sql.Append(" WHERE DATE_FORMAT(T." + dateField + ",'%Y-%m')= @0", strMonth);
            }

            return db.ExecuteScalar<long>(sql);
        }
        #endregion


        /// <summary>
        /// 获取小票打印预览的数据
        /// </summary>
        /// <returns></returns>
        public IEnumerable<WeightSummaryData> GetWeightSummaryData()
        {
            // Two lists are built: arrivals ('进厂') by tare time, with the tare weight, and
            // departures ('出厂') by gross time, with gross minus tare. SQL Server and DM get their
            // own forms of both queries.
            string firstWeightSql = $"select serial_number,car_number,tare_weight_time as weight_time,type='进厂',tare_weight as speaker_weight,is_printed,name,consigner from weight_information where tare_weight_time BETWEEN @0 and @1";
            string leaveWeightSql = $"select serial_number,car_number,gross_weight_time as weight_time,type='出厂',(gross_weight-tare_weight) as speaker_weight,is_printed,name,consigner from weight_information where gross_weight_time BETWEEN @0 and @1";
            if (dbSet.DbType == DatabaseType.MsSql)
            {
                firstWeightSql = $"select serial_number,car_number,tare_weight_time as weight_time,type='进厂',tare_weight as speaker_weight,is_printed,name,consigner from weight_information where tare_weight_time>=@0 and tare_weight_time<=@1";
                leaveWeightSql = $"select serial_number,car_number,gross_weight_time as weight_time,type='出厂',(gross_weight-tare_weight) as speaker_weight,is_printed,name,consigner from weight_information where gross_weight_time >= @0 and gross_weight_time <= @1";

            }
            else if (dbSet.DbType == DatabaseType.DM)
            {
                firstWeightSql = $"select serial_number,car_number,tare_weight_time as weight_time,'进厂' as type,tare_weight as speaker_weight,is_printed,name,consigner from weight_information where tare_weight_time >= to_date(@0,'yyyy-mm-dd hh24:mi:ss') and tare_weight_time <= to_date(@1,'yyyy-mm-dd hh24:mi:ss')";
                leaveWeightSql = $"select serial_number,car_number,gross_weight_time as weight_time,'出厂' as type,(gross_weight-tare_weight) as speaker_weight,is_printed,name,consigner from weight_information where gross_weight_time >= to_date(@0,'yyyy-mm-dd hh24:mi:ss') and gross_weight_time <= to_date(@1,'yyyy-mm-dd hh24:mi:ss')";
            }


            // Arrivals cover the start of yesterday through 23:59:59 today, because adding one day
            // to today's midnight and then subtracting one second gives the last second of today.
            DateTime yesterday = DateTime.Now.Date.AddDays(-1);
            var beginDate = yesterday.ToString(Consts.DateTimeFormat);
            var endDate = DateTime.Now.Date.AddDays(1).AddSeconds(-1).ToString(Consts.DateTimeFormat);
            var firstWeightData = db.GetDataTable(firstWeightSql, beginDate, endDate);

            // Departures cover today only, from midnight to 23:59:59.
            var beginDateForWeight = DateTime.Now.Date.ToString(Consts.DateTimeFormat);
            var endDateForWeight = DateTime.Now.Date.AddDays(1).AddSeconds(-1).ToString(Consts.DateTimeFormat);
            var leaveWeightData = db.GetDataTable(leaveWeightSql, beginDateForWeight, endDateForWeight);

            // All arrival rows come first in the result, followed by all departure rows, each
            // converted with ConvertHelper.ToEntity.
            var l = new List<WeightSummaryData>();

            for (var i = 0; i < firstWeightData.Rows.Count; i++)
            {
                var row = firstWeightData.Rows[i];
                var model = ConvertHelper.ToEntity<WeightSummaryData>(row);
                l.Add(model);
            }

            for (var i = 0; i < leaveWeightData.Rows.Count; i++)
            {
                var row = leaveWeightData.Rows[i];
                var model = ConvertHelper.ToEntity<WeightSummaryData>(row);
                l.Add(model);
            }

            return l;
        }

        /// <summary>
        /// 获取当日车船队到货车辆数
        /// </summary>
        /// <returns></returns>
        public IEnumerable<string> GetWaitingCarList(string goodsName)
        {
            // Returns the plates of today's tickets for this goods name, earliest weight_time
            // first; duplicates are kept.
            return db.Fetch<weight_informationEntity>("where name=@0 and weight_time>=@1 and weight_time<=@2 order by weight_time asc ", goodsName, DateTime.Now.Date.ToString(Consts.DateTimeFormat), DateTime.Now.Date.AddDays(1).AddSeconds(-1).ToString(Consts.DateTimeFormat)).Select(e => e.car_number).ToList();
        }

        /// <summary>
        /// 获取上传的数据
        /// </summary>
        /// <param name="sn"></param>
        /// <returns></returns>
        public Dictionary<string, object> GetUploadDictionary(string sn)
        {
            // Builds the field map for the upload of one ticket. A missing ticket is logged and
            // returns an empty dictionary.
            var dic = new Dictionary<string, object>();
            var sql = "select * from weight_information where serial_number=@0";

            var dt = GetDataTable(sql, sn);
            if (dt.Rows.Count < 1)
            {
                LogHelper.Error("找不到单据" + sn);
                return dic;
            }
            var von = dt.Rows[0];

            // Station code and name come from the options, not from the row.
            dic["code"] = opt.DordadorStationId;
            dic["name"] = opt.StationName;
            dic["serial_number"] = von["serial_number"];
            dic["plate_number"] = von["car_number"];
            dic["tare_weight"] = von["tare_weight"];
            dic["variety"] = MultiLanguage.Instance.Trans(von["variety"]?.ToString());
            dic["consigner"] = von["consigner"];
            dic["user_name"] = von["user_name"];
            dic["order_no"] = von["order_no"];
            dic["car_no"] = von["car_no"];
            // A null unit defaults to "kg"; only "t" (case-insensitive) scales the weights, by
            // 1000.
            string unit = von["unit"]?.ToString() ?? "kg";
            dic["unit"] = unit;
            // For example, with unit "t", a stored gross weight of 35.5 is sent as 35500.
            float unitRate = 1f;
            if (unit.ToLower() == "t")
            {
                unitRate = 1000;
            }
            // TryParse sets tempValue to 0 when it fails, so a null or non-numeric weight is sent
            // as 0 and never keeps the previous field's value.
            float tempValue = 0;
            float.TryParse(von["gross_weight"]?.ToString(), out tempValue);
            dic["gross_weight"] = (tempValue * unitRate);
            float.TryParse(von["net_weight"]?.ToString(), out tempValue);
            dic["net_weight"] = (tempValue * unitRate);
            float.TryParse(von["tare_weight"]?.ToString(), out tempValue);
            dic["tare_weight"] = (tempValue * unitRate);

            float.TryParse(von["tare_weight_if_zc"]?.ToString(), out tempValue);
            dic["tare_weight_if_zc"] = (tempValue * unitRate);
            // net_weight_if_zc falls back to the row's tare_weight when it is blank, and to 0 when
            // both are blank.
            string netWeightIfZc = string.Empty;
            if (!string.IsNullOrWhiteSpace(von["net_weight_if_zc"]?.ToString()))
            {
                netWeightIfZc = von["net_weight_if_zc"]?.ToString();
            }
            else if (!string.IsNullOrWhiteSpace(von["tare_weight"]?.ToString()))
            {
                netWeightIfZc = von["tare_weight"]?.ToString();
            }
            float.TryParse(netWeightIfZc, out tempValue);
            dic["net_weight_if_zc"] = (tempValue * unitRate);
            dic["lot_no"] = von["lot_no"];
            dic["gross_weight_if_zc"] = von["gross_weight_if_zc"];
            dic["gross_weight_time_if_zc"] = von["gross_weight_time_if_zc"];
            dic["tare_weight_time_if_zc"] = von["tare_weight_time_if_zc"];
            dic["weight_modified_reason"] = von["weight_modified_reason"];
            dic["ware_no"] = von["ware_no"];
            dic["area_no"] = von["area_no"];
            dic["storedeal_code"] = von["storedeal_code"];
            dic["sealup_no"] = von["sealup_no"];
            // A time that does not parse, including a database NULL, becomes DateTime.MinValue and
            // is sent in that formatted form.
            DateTime tempTime;
            DateTime.TryParse(von["gross_weight_time"].ToString(), out tempTime);
            dic["weight_time"] = tempTime.ToString(Consts.DateTimeFormat);
            DateTime.TryParse(von["tare_weight_time"].ToString(), out tempTime);
            dic["tare_weight_time"] = tempTime.ToString(Consts.DateTimeFormat);
            DateTime.TryParse(von["plan_in_time"].ToString(), out tempTime);
            dic["plan_in_time"] = tempTime.ToString(Consts.DateTimeFormat);
            DateTime.TryParse(von["plan_out_time"].ToString(), out tempTime);
            dic["plan_out_time"] = tempTime.ToString(Consts.DateTimeFormat);
            DateTime.TryParse(von["weighing_time"].ToString(), out tempTime);
            dic["weighing_time"] = tempTime.ToString(Consts.DateTimeFormat);
            dic["weight_time_if_zc"] = von["weight_time_if_zc"];
            // tare_weight_time is set for the last time here: weighing_time when it parses,
            // otherwise create_time, so the earlier tare_weight_time value is replaced.
            if (DateTime.TryParse(von["weighing_time"].ToString(), out tempTime))
            {
                dic["tare_weight_time"] = tempTime.ToString(Consts.DateTimeFormat);
            }
            else
            {
                DateTime.TryParse(von["create_time"].ToString(), out tempTime);
                dic["tare_weight_time"] = tempTime.ToString(Consts.DateTimeFormat);
            }

            // Stored status names map to upper-case codes; any other status leaves data_status out
            // of the dictionary.
            var statusNum = von["data_status"]?.ToString();
            switch (statusNum)
            {
                case "complete":
                    {
                        dic["data_status"] = "FINISH";
                        break;
                    }
                case "incomplete":
                    {
                        dic["data_status"] = "NOWEIGHING";
                        break;
                    }
                case "delete":
                    {
                        dic["data_status"] = "DELETE";
                        break;
                    }
                case "unfinished":
                    {
                        dic["data_status"] = "UNDONE";
                        break;
                    }
                case "expire":
                    {
                        dic["data_status"] = "EXPIRE";
                        break;
                    }
            }

            // Spaces are removed from pound_type, and car_type is sent under the key
            // response_state.
            dic["pound_type"] = von["pound_type"]?.ToString().Replace(" ", string.Empty);
            dic["response_state"] = von["car_type"];
            bool tmpB;
            // These flags are sent as the strings "true" or "false"; anything that does not parse
            // as true gives "false".
            dic["is_grab_weight"] = bool.TryParse(von["is_grab_weight"]?.ToString(), out tmpB) && tmpB ? "true" : "false";
            dic["is_out"] = bool.TryParse(von["is_out"]?.ToString(), out tmpB) && tmpB ? "true" : "false";

            dic["goods_name"] = von["goods_name"];
            dic["supplier"] = von["supplier"];
            dic["map_name"] = von["map_name"];
            dic["memo21"] = von["memo21"];
            dic["memo22"] = von["memo22"];
            dic["memo23"] = von["memo23"];
            dic["memo24"] = von["memo24"];
            dic["memo25"] = von["memo25"];
            dic["memo26"] = von["memo26"];
            dic["characteristic"] = von["characteristic"];
            dic["hole_card_id"] = von["hole_card_id"];
            dic["hole_card_name"] = von["hole_card_name"];
            dic["hole_in_time"] = von["hole_in_time"];
            dic["hole_out_time"] = von["hole_out_time"];
            dic["review_result"] = von["review_result"];

            dic["oven_card_id"] = von["oven_card_id"];
            dic["oven_card_name"] = von["oven_card_name"];
            dic["oven_in_time"] = von["oven_in_time"];
            dic["oven_out_time"] = von["oven_out_time"];
            dic["cart_id"] = von["cart_id"];
            dic["cart_type_name"] = von["cart_type_name"];
            dic["cart_weight"] = von["cart_weight"];


            dic["plan_id"] = von["plan_id"];

            // loading_status is left out only when it is 3 and DonotUpdateLoading is on; a value
            // that does not parse is sent as 0.
            int.TryParse(von["loading_status"]?.ToString(), out var loadingStatus);
            if (loadingStatus != 3 || !opt.DonotUpdateLoading)
            {
                dic["loading_status"] = loadingStatus;
            }

            // The version field carries DownloadData's AuthorizeKey.
            dic["version"] = DownloadData.Instance.AuthorizeKey;


            // 因用友端点题较为固定，对于一些可能为空的参数设置默认值，确保不会导致上传异常
            foreach (var d in dic.ToList())
            {
                // Only C# null is replaced. A database NULL read straight from the row arrives as
                // DBNull.Value and stays as it is.
                if (d.Value == null) dic[d.Key] = string.Empty;
            }

            return dic;
        }

        /// <summary>
        /// 获取上传用友的的序列号串
        /// </summary>
        /// <returns></returns>
        public IEnumerable<string> GetZcUploadSerialNumbers(int cnt = 100, bool completedOnly = false, bool hasNetWeight = false)
        {
            // Pending means uploadZcState is null or 0; the optional filters add completed status
            // and a positive net weight.
            List<string> whereSqlList = new List<string>();
            whereSqlList.Add($"{IsNull}(uploadZcState,0)=0");
            if (completedOnly)
            {
                whereSqlList.Add("data_status='complete'");
            }
            if (hasNetWeight)
            {
                whereSqlList.Add("net_weight is not null and net_weight>0");
            }

            var whereSql = string.Join(" and ", whereSqlList);

            // TOP and LIMIT supply the row cap in the current dialect, and the newest ids come
            // first, up to cnt serial numbers.
            var sql = $"select {TOP(cnt)} serial_number from {TableName} where {whereSql} order by id desc {LIMIT(cnt)}";

            return db.Query<string>(sql);
        }

        /// <summary>
        /// 获取上传用友的的序列号串
        /// </summary>
        /// <returns></returns>
        public List<weight_informationEntity> Get_SN_UploadCount_ByUploadZcState(int cnt = 100)
        {
            // Returns up to cnt newest rows by id with only serial_number and uploadZc_count
            // filled, filtered by the IsNull fragment applied to uploadZc_count.
            var sql = $"select {TOP(cnt)} serial_number,uploadZc_count from {TableName} where {IsNull}uploadZc_count order by id desc {LIMIT(cnt)}";

            LogHelper.Customize($"Get_SN_UploadCount_ByUploadZcState :{sql}");
            return db.Fetch<weight_informationEntity>(sql);
        }

        /// <summary>
        /// 获取EEDS数据
        /// </summary>
        /// <returns></returns>
        public List<weight_informationEntity> GetDataForEEDS(int cnt = 100, int scaleNumber = 0, string whereSql = "")
        {
            // scaleNumber 1 switches the connector to "or"; every other value keeps "and".
            string and = "and";
            if (scaleNumber == 0)
            {
                and = "and";
            }
            if (scaleNumber == 1)
            {
                and = "or";
            }

            // AND binds tighter than OR, so with "or" a row matches when it has a zero net weight
            // and no EEDS upload, or when it is complete, has a positive net weight and its serial
            // number matches @0. whereSql is that LIKE pattern and must carry its own % wildcards.
            var sql = $"select {TOP(cnt)} * from {TableName} where {IsNull}(net_weight,0)=0 and {IsNull}(uploadEedsState,0)=0 " +
                      $"{and} data_status = 'complete' and {IsNull}(net_weight,0) > 0 and serial_number like @0 order by id desc {LIMIT(cnt)}";

            LogHelper.Customize("获取EEDS数据" + sql);
            return db.Fetch<weight_informationEntity>(sql, whereSql);
        }

        /// <summary>
        /// 获取已有采购单上传用友的的序列号串
        /// </summary>
        /// <returns></returns>
        public IEnumerable<string> GetZcUploadHasCarPlan(int cnt = 100, bool completedOnly = false)
        {
            // The optional status filter is appended after the subquery condition.
            var dataCompleted = (completedOnly ? " and data_status='complete'" : string.Empty);

            // Only tickets whose plate appears in car_plan with is_out 0 and status complete or
            // unfinished are returned, newest id first.
            var sql = $"select {TOP(cnt)} serial_number from {TableName} where {IsNull}uploadZcState and car_number in (select plate_number from car_plan where is_out=0 and data_status in ('complete','unfinished')){dataCompleted} order by id desc {LIMIT(cnt)}";


            LogHelper.Debug("GetZcUploadHasCarPlan => " + sql);
            return db.Query<string>(sql);
        }

        /// <summary>
        /// 获取用友同步状态为成功的序列号串
        /// </summary>
        /// <returns></returns>
        public IEnumerable<string> GetUploadSerialsByZcState2(int cnt = 100, bool completedOnly = false)
        {
            var dataCompleted = (completedOnly ? " and data_status='complete'" : string.Empty);

            // Rows whose uploadZcState2 is null or 0 are returned, newest id first, up to cnt.
            var sql = $"select {TOP(cnt)} serial_number from {TableName} where {IsNull}(uploadZcState2,0)=0{dataCompleted} order by id desc {LIMIT(cnt)}";

            return db.Query<string>(sql);
        }

        /// <summary>
        /// 获取用友同步状态为成功的序列号串
        /// </summary>
        /// <returns></returns>
        public IEnumerable<string> GetKdUploadSerialNumbers(int cnt = 100, bool completedOnly = false)
        {
            var dataCompleted = (completedOnly ? " and data_status='complete'" : string.Empty);

            // Selects by the IsNull fragment applied to uploadKdState, newest id first, up to cnt.
            var sql = $"select {TOP(cnt)} serial_number from {TableName} where {IsNull}uploadKdState{dataCompleted} order by id desc {LIMIT(cnt)}";

            return db.Query<string>(sql);
        }

        /// <summary>
        /// 获取排队上传的序列号
        /// </summary>
        /// <returns></returns>
        public IEnumerable<string> GetOrderUploadSerialNumbers(int cnt = 100, bool completedOnly = false)
        {
            var dataCompleted = (completedOnly ? " and data_status='complete'" : string.Empty);

            // Reads order numbers from order_queue where is_all is 1, not from weight_information.
            // The status filter, when used, applies to order_queue's data_status.
            var sql = $@"select order_number from order_queue where is_all = 1 {dataCompleted} order by id DESC limit {cnt}";

            if (dbSet.DbType == DatabaseType.MsSql)
            {
                sql = $"select top {cnt} order_number from order_queue where is_all = 1 {dataCompleted} order by id desc";
            }

            return db.Query<string>(sql);
        }



        /// <summary>
        /// 获取有皮重的记录
        /// </summary>
        /// <returns></returns>
        public List<weight_informationEntity> GetZcList()
        {
            // Only tickets created within the last 24 hours are considered, and each listed column
            // is written after the IsNull fragment.
            var dt = DateTime.Now.AddDays(-1).ToString(Consts.DateTimeFormat);
            var sql = $"SELECT * FROM weight_information WHERE " +
                      $"create_time >= '{dt}' and {IsNull}uploadZcState and {IsNull}tare_weight and {IsNull}tare_weight_time and {IsNull}net_weight and {IsNull}gross_weight and {IsNull}gross_weight_time";

            return db.Fetch<weight_informationEntity>(sql);
        }

        /// <summary>
        /// 获取上传用友毛重为0审核队列的序列号串
        /// </summary>
        /// <returns></returns>
        public IEnumerable<string> GetZcUploadSerialUploadNumber(int cnt = 100, bool completedOnly = false)
        {
            var dataCompleted = (completedOnly ? " and data_status='complete'" : string.Empty);

            // Reads from the uoloadzc_test table, where uploadZcState is 0.
            var sql = $"select serial_number from uoloadzc_test where uploadZcState=0{dataCompleted} order by id desc limit {cnt}";

            if (dbSet.DbType == DatabaseType.MsSql)
            {
                sql = $@"select top {cnt} serial_number from uoloadzc_test where uploadZcState=0{dataCompleted} order by id desc";
            }

            return db.Query<string>(sql);
        }

        /// <summary>
        /// 获取用友图片
        /// </summary>
        /// <param name="cnt"></param>
        /// <param name="completedOnly"></param>
        /// <returns></returns>
        public IEnumerable<string> GetZcUploadPicetures(int cnt = 100, bool completedOnly = false)
        {
            var dataCompleted = (completedOnly ? " and data_status='complete'" : string.Empty);

            // Pending picture uploads, most recently weighed first, up to cnt.
            var sql = $"select serial_number from weight_information where uploadZcPicture=0{dataCompleted} order by weighing_time desc limit {cnt}";

            if (dbSet.DbType == DatabaseType.MsSql)
            {
                sql = $@"select top {cnt} serial_number from weight_information where uploadZcPicture=0{dataCompleted} order by weighing_time desc";
            }

            return db.Query<string>(sql);
        }

        /// <summary>
        /// 获取用友视频
        /// </summary>
        /// <param name="cnt"></param>
        /// <param name="completedOnly"></param>
        /// <returns></returns>
        public IEnumerable<string> GetZcUploadVideos(int cnt = 100, bool completedOnly = false)
        {
            var dataCompleted = (completedOnly ? " and data_status='complete'" : string.Empty);

            // Pending video uploads, most recently weighed first, up to cnt.
            var sql = $"select serial_number from weight_information where uploadZcVideo=0{dataCompleted} order by weighing_time desc limit {cnt}";

            if (dbSet.DbType == DatabaseType.MsSql)
            {
                sql = $@"select top {cnt} serial_number from weight_information where uploadZcVideo=0{dataCompleted} order by weighing_time desc";
            }

            return db.Query<string>(sql);
        }

        /// <summary>
        /// 获取来自MQTT的废弃的id
        /// </summary>
        /// <returns></returns>
        public IEnumerable<string> GetObsoleteSerialNumbers(int cnt = 100)
        {
            // No ORDER BY is given, so which of the rows without weight_expire_updatetime come
            // back is left to the database.
            var sql = $@"select  serial_number from weight_information where weight_expire_updatetime is null limit {cnt}";


            if (dbSet.DbType == DatabaseType.MsSql)
            {
                sql = $"select top {cnt} serial_number from weight_information where weight_expire_updatetime is null";
            }
            return db.Query<string>(sql);
        }

        /// <summary>
        /// 重置上传状态
        /// </summary>
        /// <param name="beginTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public int ResetZcUploadState(DateTime beginTime, DateTime endTime)
        {
            var cnt = 0;
            var beginDate = beginTime.ToString(Consts.DateTimeFormat);
            var endDate = endTime.ToString(Consts.DateTimeFormat);
            // BETWEEN includes both ends, and the bounds are formatted with Consts.DateTimeFormat
            // and bound by name.
            var sql = $@"UPDATE weight_information SET uploadZcState=0 WHERE weighing_time BETWEEN @beginTime AND @endTime";
            var param = new
            {
                beginTime = beginDate,
                endTime = endDate
            };
            // A failure is logged and 0 is returned, so the caller cannot tell an error from an
            // empty range.
            try
            {
                cnt = db.ExecuteBySql(sql, param);
            }
            catch (Exception ex)
            {
                LogHelper.Error($"重置上传失败{ex.Message}");
            }


            return cnt;
        }

        /// <summary>
        /// 重置已失败的KD上传状态:为这些数据程序能再次重新上传（数据采集系统）
        /// </summary>
        /// <returns></returns>
        public int ResetErrorKdUploadState()
        {
            var cnt = 0;
            // Failed KD uploads (2) go back to pending (0).
            var sql = $"UPDATE weight_information SET uploadKdState=0 WHERE uploadKdState=2";
            try
            {
                cnt = db.Execute(sql);
            }
            catch (Exception ex)
            {
                LogHelper.Error($"重置上传失败{ex.Message}");
            }

            return cnt;
        }

        /// <summary>
        /// 重置已失败的状态:为这些数据程序能再次重新上传用友使用
        /// </summary>
        /// <returns></returns>
        public int ResetErrorZcUploadState()
        {
            var cnt = 0;
            // Failed uploads (2) go back to pending (0); any exception is logged and 0 is
            // returned.
            var sql = $"UPDATE weight_information SET uploadZcState=0 WHERE uploadZcState=2";
            try
            {
                cnt = db.Execute(sql);
            }
            catch (Exception ex)
            {
                LogHelper.Error($"重置上传失败{ex.Message}");
            }

            return cnt;
        }

        /// <summary>
        /// 重置已失败的状态:为这些数据程序能再次重新上传用友使用
        /// </summary>
        /// <returns></returns>
        public int ResetErrorZcUploadState2()
        {
            var cnt = 0;
            try
            {
                // uploadZcState & 6 = 2 means the bit with value 2 is set and the bit with value 4
                // is clear: states 2 and 3 match, while 1, 4 and 6 do not. Matching rows also have
                // every upload time, timestamp and remark cleared.
                var sql = $"UPDATE {TableName} SET zc_upload_time = NULL,zc_api_timestamp=NULL,zc_upload_timestamp=NULL,zc_picture_time=NULL,zc_picture_timestamp=NULL,zc_video_time=NULL,zc_video_timestamp=NULL,remarks=NULL, uploadZcState=0 WHERE uploadZcState & 6 = 2";

                cnt = db.Execute(sql);
            }
            catch (Exception ex)
            {
                LogHelper.Error($"重置上传失败:{ex.Message}");
            }

            return cnt;
        }


        /// <summary>
        /// 获取最近上传的车牌套餐
        /// </summary>
        /// <param name="cntLimit"></param>
        /// <returns></returns>
        public IEnumerable<string> GetRecentCarNumberList(int cntLimit = 200)
        {
            string sql;

            // The query depends on the database type. MySQL and DM look back 120 days and write
            // the limit into the text; SQLite looks back 30 days and binds the limit as @0; every
            // other type uses TOP with a 30-day window, grouped by plate and ordered by its latest
            // create_time. Plates shorter than five characters are skipped.
            switch (dbSet.DbType)
            {
                case DatabaseType.MySql:
                case DatabaseType.DM:
                    sql = $"SELECT distinct car_number from weight_information where data_status='complete' and CHAR_LENGTH(car_number) >= 5 and create_time >= DATE_ADD(NOW(), INTERVAL -120 day) order by create_time desc limit {cntLimit}";
                    break;

                case DatabaseType.SQLite:
                    sql = "SELECT distinct car_number from weight_information where data_status='complete' and LENGTH(car_number) >= 5 and create_time >= datetime('now','localtime','-30 day') order by create_time desc limit @0";
                    break;

                default:
                    sql = $@"SELECT TOP {cntLimit} car_number from weight_information where data_status='complete' and LEN(car_number) >= 5 and create_time >= DATEADD(day,-30,GETDATE()) group by car_number order by max(create_time) desc";
                    break;
            }
            // cntLimit is always passed as an argument, but only the SQLite text has a placeholder
            // for it.
            return db.Query<string>(sql, cntLimit);
        }

        /// <summary>
        /// 获取未复核的序列号
        /// </summary>
        /// <returns></returns>
        public IEnumerable<string> GetUncheckedSerialNumberList()
        {
            string sql;
            // Selects by the IsNull fragment applied to is_checked, oldest first.
            var whereSql = $"where {IsNull}is_checked";
            IEnumerable<string> snList = new List<string>();

            // The cutoff is written with DateTime's default string form, not
            // Consts.DateTimeFormat, so its text follows the current culture.
            if (opt.IsWeightLongTime)
            {
                whereSql += string.Format(" and create_time >= '{0}'", DateTime.Now.AddHours(-opt.WeightLongTime));
            }

            sql = $"select serial_number from weight_information {whereSql} order by create_time asc";


            try
            {
                // A query failure is logged, and an empty list is returned.
                snList = db.Query<string>(sql);
            }
            catch (Exception ex)
            {
                LogHelper.Error($"查询审核无数据{ex.Message}");
            }
            return snList;
        }

        /// <summary>
        /// 获取装车修改的序列号
        /// </summary>
        /// <returns></returns>
        public IEnumerable<string> GetLoadingSerials()
        {
            string sql;
            // Same pattern as the unchecked list, using the is_loading column.
            var whereSql = $"where {IsNull}is_loading";
            IEnumerable<string> snList = new List<string>();

            if (opt.IsWeightLongTime)
            {
                whereSql += string.Format(" and create_time >= '{0}'", DateTime.Now.AddHours(-opt.WeightLongTime));
            }

            sql = $"select serial_number from weight_information {whereSql} order by create_time asc";

            try
            {
                snList = db.Query<string>(sql);
            }
            catch (Exception ex)
            {
                LogHelper.Error($"查询审核无数据{ex.Message}");
            }
            return snList;
        }

        /// <summary>
        /// 更新复核状态
        /// </summary>
        /// <returns></returns>
        public int UpdateCheckStatus(string serialNumber, int status)
        {
            // The status integer is written into the SQL text, and the serial number binds to @0.
            var sql = $"update {TableName} set is_checked = {status} where serial_number = @0";
            return Execute(sql, serialNumber);
        }

        /// <summary>
        /// 更新装车修改状态
        /// </summary>
        /// <returns></returns>
        public int UpdateLoadingStatus(string serialNumber, int status)
        {
            // Same pattern as UpdateCheckStatus, writing is_loading.
            var sql = $"update {TableName} set is_loading = {status} where serial_number = @0";
            return Execute(sql, serialNumber);
        }


        //更新称重单上传状态
        public int UpdateDataStatus(string id)
        {
            string status = string.Empty;
            // A PoundType of "lease" sets complete and "lending" sets unfinished; any other value
            // writes an empty status.
            if (opt.PoundType == "lease")
            {
                status = weight_statusEnum.complete.ToString();
            }
            else if (opt.PoundType == "lending")
            {
                status = weight_statusEnum.unfinished.ToString();
            }
            return db.Execute("update weight_information set data_status=@1 where id=@0", id, status);
        }

        /// <summary>
        /// 获取称重流水号
        /// </summary>
        /// <param name="param"></param>
        /// <param name="startIndex"></param>
        /// <param name="numLen"></param>
        /// <returns></returns>
        public int GetMaxSerial(string param, int startIndex, int numLen)
        {
            var res = 0;
            try
            {
                // Returns the largest last-four-character value of prototypal among rows that
                // start with param, for example 12 for ABC0012 with param ABC. IFNULL gives 0 when
                // none match, and an exception is logged and also gives 0.
                var maxNumSql = "select IFNULL(max(right(prototypal,4)),0) from weight_information where prototypal like concat(@0,'%')";

                res = db.ExecuteScalar<int>(maxNumSql, param);
            }
            catch (Exception ex)
            {
                LogHelper.Error(string.Format("本次生成称重序号失败[prototypal like {0}__(参数:{1})]{2}", param, numLen, ex.Message));
            }
            return res;
        }

        /// <summary>
        /// 更新打印小票状态
        /// </summary>
        /// <param name="sn"></param>
        /// <returns></returns>
        public int IncreasePrintTimes(string sn)
        {
            int row = 0;
            if (!string.IsNullOrWhiteSpace(sn))
            {
                string sql = null;
                try
                {
                    // The SET expression is the IsNull fragment followed by printed. A blank
                    // serial number or a failure returns 0.
                    sql = $"UPDATE {TableName} SET {IsNull}printed where serial_number = @0";
                    row = Execute(sql, sn);
                }
                catch (Exception ex)
                {
                    LogHelper.Error($"更新打印小票数量发生异常，主键={sn},{sql},{ex.Message}");
                }
            }

            return row;
        }

        /// <summary>
        /// 车牌是否有未完成订单
        /// </summary>
        /// <param name="carNumber"></param>
        /// <returns></returns>
        public weight_informationEntity GetUndoneWeighByPlate(string carNumber)
        {
            // The plate binds to @0, and the conditions are joined with AND.
            List<string> whereSqlList = new List<string> {
                "car_number=@0",
                "data_status='unfinished'"
            };

            // When the long-time option is on, the same hour window as the other unfinished
            // lookups applies.
            if (opt.IsWeightLongTime && opt.WeightLongTime > 0)
            {
                string minDateStr = DateTime.Now.AddHours(-opt.WeightLongTime).ToString(Consts.DateTimeFormat);
                whereSqlList.Add($"create_time >= '{minDateStr}'");
            }

            var whereSql = string.Join(" and ", whereSqlList);
            // With no ORDER BY, any matching unfinished ticket may come back.
            var sql = $"where {whereSql} limit 1";
            return db.FirstOrDefault<weight_informationEntity>(sql, carNumber);
        }

        /// <summary>
        /// 根据车牌，获取最近的已完成的实体
        /// </summary>
        /// <param name="carNumber"></param>
        /// <returns></returns>
        public weight_informationEntity GetLastCompletedByCar(string carNumber)
        {
            // Returns the newest complete or unfinished ticket for the plate by weighing_time,
            // including cancelled ones.
            var sql = "select * from weight_information where car_number=@0 and data_status in ('complete','unfinished') order by weighing_time desc limit 1";
            return db.FirstOrDefault<weight_informationEntity>(sql, carNumber);
        }

        /// <summary>
        /// 查询最近完成的记录
        /// </summary>
        /// <returns></returns>
        public weight_informationEntity GetLastCompleted()
        {
            // Returns the newest non-cancelled complete or unfinished ticket of all plates, by
            // create_time.
            var sql = "select * from weight_information where data_status in ('complete','unfinished') and is_cancel = 0 order by create_time desc limit 1";
            return db.FirstOrDefault<weight_informationEntity>(sql);
        }

        /// <summary>
        /// 根据收货方查询最近完成的记录
        /// </summary>
        /// <returns></returns>
        public weight_informationEntity GetLastCompletedByConsignee(string consignee)
        {
            weight_informationEntity model = null;
            if (!string.IsNullOrWhiteSpace(consignee))
            {
                // A blank consignee returns null; otherwise the newest non-cancelled ticket for it
                // by weighing_time is returned.
                var sql = "select * from weight_information where  consignee=@0 and is_cancel = 0 order by weighing_time desc limit 1";
                model = db.FirstOrDefault<weight_informationEntity>(sql, consignee);
            }
            return model;
        }

        /// <summary>
        /// 车牌唯一最近订单，毛重未空，则废弃
        /// </summary>
        /// <param name="carNumber"></param>
        /// <param name="latestSn"></param>
        /// <param name="reason"></param>
        /// <returns></returns>
        public int ObsoleteDupUndoneRecord(string carNumber, string latestSn, string reason)
        {
            int row = 0;
            if (!string.IsNullOrWhiteSpace(carNumber) && !string.IsNullOrWhiteSpace(latestSn))
            {
                // For the plate, every other non-cancelled ticket without a gross time is
                // cancelled, set to unfinished and given the reason as its remark, with both
                // upload states reset to 0; the ticket latestSn is left untouched.
                string sql = $"UPDATE {TableName} SET uploadKdState=@uploadKdState,uploadZcState=@uploadZcState,data_status='unfinished',is_cancel=1,remarks=@remarks WHERE car_number=@car_number and gross_weight_time is null and is_cancel = 0 and serial_number<>@serial_number";

                var model = new weight_informationEntity
                {
                    car_number = carNumber,
                    serial_number = latestSn,
                    uploadKdState = 0,
                    uploadZcState = 0,
                    remarks = reason
                };
                row = db.ExecuteBySql(sql, model);
            }
            return row;
        }

        /// <summary>
        /// 增加单据上传计数
        /// </summary>
        /// <param name="sn"></param>
        /// <returns></returns>
        public int IncreaseUploadCount(string sn)
        {
            // Adds 1 to uploadZc_count for the serial number, with the column wrapped by the
            // IsNull fragment.
            string sql = $"update  {TableName} set uploadZc_count = {IsNull}uploadZc_count + 1  where serial_number = @0";

            return Execute(sql, sn);
        }

        /// <summary>
        /// 获取称重流水号
        /// </summary>
        /// <returns></returns>
        public string GetNewBillNumber()
        {
            int max = 0;
            // The prefix is today's yyyyMMdd followed by opt.LaneNum, and max() picks the highest
            // bill number with that prefix in text order.
            string constPrefix = $"{DateTime.Now:yyyyMMdd}{opt.LaneNum}";
            var sql = $@"SELECT max(bill_number) FROM weight_information WHERE bill_number LIKE '{constPrefix}%'";

            var bn = db.ExecuteScalar<string>(sql);
            if (!string.IsNullOrWhiteSpace(bn))
            {
                // The last three characters are the counter: a highest bill ending in 007 gives 7.
                max = bn.Substring(bn.Length - 3, 3).ToInt32();
            }

            max++;

            // The counter is padded to three digits, so 8 becomes 008; when no bill exists yet for
            // the prefix, the first one ends in 001.
            return constPrefix + max.ToString("d3");
        }

        /// <summary>
        /// 更新支付状态
        /// </summary>
        /// <param name="sn"></param>
        /// <returns></returns>
        public int UpdatePayState(string sn, string payway, decimal? amount)
        {
            // payway binds to @1 and fills both pay_way and pay_channel, while amount binds to @2;
            // only rows that have a plate are updated.
            var sql = "UPDATE weight_information SET pay_state='Y',pay_way=@1,pay_channel=@1,amount=@2 WHERE serial_number=@0 and car_number IS not NULL";

            return Execute(sql, sn, payway, amount);
        }

        /// <summary>
        /// 更改已完成量及装车状态
        /// </summary>
        /// <param name="sn"></param>
        /// <param name="loadingStatus"></param>
        /// <param name="CompletedQuantity"></param>
        /// <returns></returns>
        public int UpdateCompletedQuantityAndLoadingStatus(string sn, int loadingStatus, decimal CompletedQuantity)
        {
            // 更新状态
            var sql = "UPDATE weight_information SET loading_status=@1,CompletedQuantity=@2 WHERE serial_number=@0 and car_number IS not NULL";

            // Only tickets that have a plate are updated; the loading status binds to @1 and the
            // quantity to @2.
            return Execute(sql, sn, loadingStatus, CompletedQuantity);
        }

        /// <summary>
        /// 获取未完成订单数量
        /// </summary>
        /// <param name="goods"></param>
        /// <returns></returns>
        public long GetUndoneAmount(string goods)
        {
            // Counts unfinished tickets with a plate for this goods name, created since midnight
            // three days ago.
            var time = DateTime.Today.AddDays(-3).ToString("yyyy-MM-dd");
            var sql = $@"SELECT count(1) from weight_information where data_status = 'unfinished' and car_number is not null and goods_name = @0 and create_time >= '{time}'";
            return ExecuteScalar(sql, goods);
        }

        /// <summary>
        /// 是否允许上传（称重管理中做为打印）
        /// </summary>
        /// <param name="sn"></param>
        /// <returns></returns>
        public bool IsAllowUpload(string sn)
        {
            var isAllow = false;
            if (!string.IsNullOrWhiteSpace(sn))
            {

                // A ticket qualifies only when it is complete, has a positive net weight, has no
                // suit_number and has uploadZcState 1.
                var sql = "select 1 from weight_information where serial_number = @0 and data_status = 'complete' and net_weight > 0 and suit_number is null and (uploadZcState=1) ";
                // With no matching row, FirstOrDefault<bool> returns false, so a missing ticket is
                // not allowed.
                if (db.FirstOrDefault<bool>(sql, sn))
                {
                    isAllow = true;
                }
            }
            return isAllow;
        }

        /// <summary>
        /// 设置是否允许套餐上传（为打印或上传）
        /// </summary>
        /// <param name="allow"></param>
        /// <param name="sns"></param>
        /// <returns></returns>
        public int SetAllowUpload(bool allow, IEnumerable<string> sns)
        {
            int row = 0;
            if (sns != null && sns.Count() > 0)
            {
                // Writes suit_number 1 when allowed and 0 otherwise, and resets both upload states
                // to 0, so each listed ticket is uploaded again.
                int no = allow ? 1 : 0;
                string sql = string.Format("update weight_information set suit_number={0},uploadZcState=0,uploadKdState=0 where serial_number = @serial_number", no);
                // One parameter object per serial number is passed, each with the serial_number
                // property the SQL binds.
                var serials = sns.Select(sn => new { serial_number = sn });
                row = db.ExecuteBySql(sql, serials);
            }
            return row;
        }

        /// <summary>
        /// 获取序列号的串号
        /// </summary>
        /// <param name="sn"></param>
        /// <returns></returns>
        public string GetBillNumber(string sn)
        {
            // Returns the ticket's bill_number, or null when the serial number is unknown.
            var sql = "select bill_number from weight_information where serial_number = @0";
            var model = db.FirstOrDefault<string>(sql, sn);

            return model;
        }

        /// <summary>
        /// 套餐是否已经称完
        /// </summary>
        /// <param name="bn"></param>
        /// <returns></returns>
        public bool IsBillCompleted(string bn)
        {
            bool isCompleted = false;
            if (!string.IsNullOrWhiteSpace(bn))
            {
                // A blank bill number returns false. Otherwise the bill counts as finished when
                // none of its tickets is incomplete or unfinished, which is also the result for a
                // bill number that has no tickets at all.
                var sql = $"select count(1) from weight_information where bill_number=@0 and (data_status = '{weight_statusEnum.incomplete}' or data_status = '{weight_statusEnum.unfinished}')";
                if (db.FirstOrDefault<int>(sql, bn) == 0)
                {
                    isCompleted = true;
                }
            }
            return isCompleted;
        }

        /// <summary>
        /// 获取最近一个订单车辆类型
        /// </summary>
        /// <param name="carNum"></param>
        /// <returns></returns>
        public string GetLastCarType(string carNum)
        {
            // Returns the car_type of the plate's newest ticket by create_time, or null when the
            // plate has none.
            var sql = "select car_type from weight_information where car_number=@0 order by create_time desc limit 1";

            var cartype = db.FirstOrDefault<string>(sql, carNum);

            return cartype;
        }
        /// <summary>
        /// 更改已完成量
        /// </summary>
        /// <param name="sn"></param>
        /// <param name="CompletedQuantity"></param>
        /// <returns></returns>
        public int UpdateCompletedQuantity(string sn, decimal CompletedQuantity)
        {
            // 更新状态
            var sql = "UPDATE weight_information SET CompletedQuantity=@1 WHERE serial_number=@0 and car_number IS not NULL";

            // Only tickets with a plate are updated; the quantity binds to @1.
            return Execute(sql, sn, CompletedQuantity);
        }

        #endregion
    }
}
