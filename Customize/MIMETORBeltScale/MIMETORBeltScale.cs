/*
 * Copies weighing records from the local weight_information store into one table of an external
 * MySQL database, one record at a time. ReUpload runs a batch: it checks the database connection,
 * calls the BLL's error-state reset once ten minutes have passed since LastReUploadTime, fetches
 * serial numbers from the BLL, and hands each to MimetorUploadWeighingRecords. That method loads
 * the record, maps it into a MimetorWeight, looks up the target row by id, and then inserts it, or
 * updates it only when MimetorCanEditData is on. It then marks the local record Uploaded or Error
 * according to the affected row count. Settings come from the Option-tagged properties, and
 * callers share one instance through Instance.
 */
using MySqlConnector;
using Weighing;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
namespace Customize.MIMETORBeltScale
{
    /// <summary>
    /// 皮带称对接数据库
    /// </summary>
    [CustomizeKey("F55BE808-AAA2-11F1-8091-D017C2D38ADF", "东岭皮带称对接数据库")]
    public class MIMETORBeltScale : Customizer
    {
        #region 实例维护
        /// <summary>
        /// Lazily created shared instance, guarded by mObjLocker in Instance.
        /// </summary>
        private static MIMETORBeltScale mObj;
        private static readonly object mObjLocker = new object();
        private static bool isFormReady = false;
        public static MIMETORBeltScale Instance
        {
            get
            {
                // Double-checked locking: the outer test skips the lock once the instance exists,
                // and the inner test stops two threads that both passed the outer test from each
                // building an instance.
                if (mObj == null)
                {
                    lock (mObjLocker)
                    {
                        if (mObj == null) mObj = new MIMETORBeltScale();
                    }
                }
                return mObj;
            }
        }

        public MIMETORBeltScale()
        {
            // Turns on the inherited re-upload flag so that this customizer takes part in
            // re-uploading.
            ReuploadEnable = true;
        }
        #endregion
        #region 配置
        private bool _mimetorCanEditData;
        /// <summary>
        /// 是否可编辑数据
        /// </summary>
        [OptionAttribute("MimetorCanEditData")]
        public bool MimetorCanEditData { get => _mimetorCanEditData; set => _mimetorCanEditData = value; }

		private bool _mimetorEnable;
		/// <summary>
		/// 对接开关
		/// </summary>
		[OptionAttribute("MimetorEnable")]
		public bool MimetorEnable { get => _mimetorEnable; set => _mimetorEnable = value; }

		private string _mimetorDbIp;
		/// <summary>
		/// 数据库IP
		/// </summary>
		[OptionAttribute("MimetorDbIp")]
        public string MimetorDbIp { get => _mimetorDbIp; set => _mimetorDbIp = value; }

        /// <summary>
        /// Defaults to 3306, the standard MySQL port.
        /// </summary>
        private int _mimetorDbPort = 3306;
		/// <summary>
		/// 数据库端口
		/// </summary>
		[OptionAttribute("MimetorDbPort")]
        public int MimetorDbPort { get => _mimetorDbPort; set => _mimetorDbPort = value; }

		private string _mimetorDbName;
		/// <summary>
		/// 数据库名
		/// </summary>
		[OptionAttribute("MimetorDbName")]
        public string MimetorDbName { get => _mimetorDbName; set => _mimetorDbName = value; }

		private string _mimetorDbUser;
		/// <summary>
		/// 数据库用户
		/// </summary>
		[OptionAttribute("MimetorDbUser")]
        public string MimetorDbUser { get => _mimetorDbUser; set => _mimetorDbUser = value; }

		private string _mimetorDbPwd;
		/// <summary>
		/// 数据库密码
		/// </summary>
		[OptionAttribute("MimetorDbPwd")]
        public string MimetorDbPwd { get => _mimetorDbPwd; set => _mimetorDbPwd = value; }

		/// <summary>
		/// The default matches the fallback in GetSafeTableName, so a blank setting and an
		/// untouched one pick the same table.
		/// </summary>
		private string _mimetorTableName = "qy_product_lab_weight";
		/// <summary>
		/// 目标表名
		/// </summary>
		[OptionAttribute("MimetorTableName")]
        public string MimetorTableName { get => _mimetorTableName; set => _mimetorTableName = value; }

		private string _mimetorDbSslMode = "none";
		/// <summary>
		/// SSL模式
		/// </summary>
		[OptionAttribute("MimetorDbSslMode")]
        public string MimetorDbSslMode { get => _mimetorDbSslMode; set => _mimetorDbSslMode = value; }

		/// <summary>
		/// Because this defaults to a non-empty constant, GetCreateUser uses the weighman names
		/// only when the option is set to blank.
		/// </summary>
		private string _mimetorCreateUser = DefaultCreateUser;
		/// <summary>
		/// create_user字段
		/// </summary>
		[OptionAttribute("MimetorCreateUser")]
        public string MimetorCreateUser { get => _mimetorCreateUser; set => _mimetorCreateUser = value; }
        #endregion
        #region 常量与变量
        public const string DefaultCreateUser = "2093154070081601538";
        /// <summary>
        /// Shared BLL singleton that supplies the serial numbers, loads each record and stores its
        /// upload state.
        /// </summary>
        readonly Weighing.BLL.weight_informationBLL bllInfo = Weighing.BLL.weight_informationBLL.Instance;
        #endregion
        #region 重写方法
        public override void ReUpload()
        {
            CustomizedReUploadGarbage();
        }
        #endregion
        #region 私有方法
        /// <summary>
        /// 确保表名是合法的
        /// </summary>
        string GetSafeTableName()
        {
            // The table name is spliced into the SQL text, not passed as a parameter. The pattern
            // allows only letters, digits and underscores, with no leading digit, so "lab_weight2"
            // passes and "2lab" or "lab-weight" throws.
            string tableName = string.IsNullOrWhiteSpace(MimetorTableName) ? "qy_product_lab_weight" : MimetorTableName.Trim();
            if (!Regex.IsMatch(tableName, @"^[A-Za-z_][A-Za-z0-9_]*$"))
            {
                throw new Exception("目标表名不合法，只允许字母、数字、下划线：" + tableName);
            }
            return tableName;
        }

        /// <summary>
        /// A trimmed, non-blank configured user wins; the per-record name is used only when the
        /// option is blank or whitespace. The same rule fills update_user.
        /// </summary>
        string GetCreateUser(string grossWeighman)
        {
            if (!string.IsNullOrWhiteSpace(MimetorCreateUser))
            {
                return MimetorCreateUser.Trim();
            }
            return grossWeighman;
        }

        private void CustomizedReUploadGarbage()
        {
            try
            {
				// Stops the batch before any state reset or fetch when the MySQL connection check
				// fails.
				if (!SqlMySQLHelper.CheckConnection())
				{
					LogHelper.Error("信晶化验室对接功能已关闭，请勾选[广西是磁]启用信晶化验室对接");
					return;
				}
				ResetExpiredUploadState();
                // The BLL receives 100 and two false flags. Each serial number is then uploaded in
                // turn.
                IEnumerable<string> weighingRecords = bllInfo.GetZcUploadSerialNumbers(100, false, false);
                if (weighingRecords == null || weighingRecords.Count() <= 0)
                {
					LogHelper.Customize("无待对接的数据！");
					return;
                }
                // An exception from one record leaves the loop for the catch below, so the rest of
                // the batch waits for the next ReUpload.
                foreach (var record in weighingRecords)
                {
                    MimetorUploadWeighingRecords(record);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("信晶化验室对接报告错误：" + ex.Message);
            }
        }

		private void ResetExpiredUploadState()
		{
			// Example: with LastReUploadTime at 08:00, a run at 08:11 calls the reset and a run at
			// 08:05 does not.
			if (DateTime.Now > LastReUploadTime.AddMinutes(10))
			{
				int count = bllInfo.ResetErrorZcUploadState();
				LogHelper.Customize(String.Format("超时{0}条，重置后重新上传", count));
			}
		}

		private void MimetorUploadWeighingRecords(string serialNumber)
        {
			LogHelper.Debug("ReUploadGarbage，查询表记录，serialNumber：" + serialNumber);
			// A missing record or a logically deleted one ends the method early, without touching
			// its upload state.
			var item = bllInfo.Get(w => w.serial_number == serialNumber);
			MimetorWeight obj = new MimetorWeight();
			if (item != null)
			{
				// ToLower makes this check ignore case, so "Delete" and "DELETE" are skipped too.
				if (item.data_status.ToLower() == "delete")
				{
					LogHelper.Debug(serialNumber + "，已经被删除（逻辑删除）！" + item.data_status);
					return;
				}
				else
				{
					LogHelper.Debug(serialNumber + "，数据状态：" + item.data_status);
					// Hyphens are removed, so "ab-cd-12" becomes "abcd12". This value is the key
					// for both the lookup and the write.
					obj.id = item.id.Replace("-", string.Empty);
					// If weighing_time does not parse, TryParse yields DateTime.MinValue. That
					// value is still stored, so the DBNull fallback below never applies to it.
					DateTime.TryParse(item.weighing_time, out DateTime _measure_time);
					obj.measure_time = _measure_time;
					obj.serial_number = item.serial_number;
					obj.material_name = item.variety;
					obj.scale_name = item.gross_pound_number;
					// Missing weights become zero. All three are sent as decimal strings formatted
					// with the current culture.
					obj.tare = (item.tare_weight.HasValue ? item.tare_weight.Value : decimal.Zero).ToString();
					obj.gross = (item.gross_weight.HasValue ? item.gross_weight.Value : decimal.Zero).ToString();
					obj.weight = (item.net_weight.HasValue ? item.net_weight.Value : decimal.Zero).ToString();
					// This comparison is exact and case-sensitive, so only "send" and "normal" map
					// to "1". Any other status that survived the delete check, including "Normal",
					// maps to "2".
					if (item.data_status == "send" || item.data_status == "normal")
					{
						obj.delete_flag = "1";
					}
					else
					{
						obj.delete_flag = "2";
					}
					// The creation time copies the weighing time, not the local record's own
					// creation time.
					obj.create_time = _measure_time;
					obj.create_user = GetCreateUser(item.gross_weighman);

				}
			}
			else
			{
				LogHelper.Debug(serialNumber + "，库表中无记录！");
				return;
			}
			// 查询是否存在记录
			string tableName = GetSafeTableName();
			string queryCmd = $"SELECT id FROM {tableName} WHERE id = @id";

			int result = 0;
			// A positive result from the id lookup means the row already exists, and the method
			// takes the UPDATE branch.
			if (SqlMySQLHelper.ExecuteDataRow(queryCmd, new MySqlParameter("@id", obj.id ?? string.Empty)) > 0)
			{
				// When editing is off, an existing row is left alone and the local upload state is
				// not changed.
				if (MimetorCanEditData)
				{
					// 如果有记录，则UPDATE记录
					DateTime.TryParse(item.update_time, out DateTime _update_time);
					obj.update_time = _update_time;
					obj.update_user = GetCreateUser(item.update_user);
					LogHelper.Debug(obj.id + "，记录已再库中找到，使用UPDATE方式更新记录！");
					// The UPDATE leaves create_time and create_user as first written. material_id
					// is never filled in, so it is written as an empty string here and in the
					// INSERT.
					string updateCmd = $@"UPDATE {tableName} SET measure_time = @measure_time,material_id = @material_id,material_name = @material_name,weight = @weight,scale_name = @scale_name,serial_number = @serial_number,delete_flag = @delete_flag,update_time = @update_time,update_user = @update_user,gross=@gross,tare=@tare WHERE id = @id";
					result = SqlMySQLHelper.ExecuteNonQuery(updateCmd, new MySqlParameter("@measure_time", obj.measure_time ?? (object)DBNull.Value), new MySqlParameter("@material_id", obj.material_id ?? string.Empty), new MySqlParameter("@material_name", obj.material_name ?? string.Empty), new MySqlParameter("@weight", obj.weight ?? string.Empty), new MySqlParameter("@scale_name", obj.scale_name ?? string.Empty), new MySqlParameter("@serial_number", obj.serial_number ?? string.Empty), new MySqlParameter("@delete_flag", obj.delete_flag ?? string.Empty), new MySqlParameter("@update_time", obj.update_time ?? (object)DBNull.Value), new MySqlParameter("@update_user", obj.update_user ?? string.Empty), new MySqlParameter("@gross", obj.gross ?? string.Empty), new MySqlParameter("@tare", obj.tare ?? string.Empty), new MySqlParameter("@id", (obj.id ?? string.Empty)));
					LogHelper.Debug(String.Format("记录：{0}更新完成，共{1}条结果", obj.id, updateCmd,result)) ;
				}
				else
				{
					LogHelper.Debug(obj.id + "，库表已上传且不允许修改！");
					return;
				}
			}
			else
			{
				LogHelper.Debug("上传数据记录，id:"+ obj.id + ",Data：" + Json.ToJson(obj, JsonType.FastestJson));
				// 如果没有记录，则INSERT记录
				string insertCmd = $@"INSERT INTO {tableName} (id,measure_time,material_id,material_name,weight,scale_name,serial_number,delete_flag,create_time,create_user,gross,tare) VALUES (@id,@measure_time,@material_id,@material_name,@weight,@scale_name,@serial_number,@delete_flag,@create_time,@create_user,@gross,@tare)";
				// Parameter names match the column list one to one. Nullable values fall back to
				// DBNull or an empty string so that no parameter is null.
				result = SqlMySQLHelper.ExecuteNonQuery(insertCmd, new MySqlParameter("@id", obj.id ?? string.Empty), new MySqlParameter("@measure_time", obj.measure_time ?? (object)DBNull.Value), new MySqlParameter("@material_id", obj.material_id ?? string.Empty), new MySqlParameter("@material_name",obj.material_name ?? string.Empty), new MySqlParameter("@weight",obj.weight ?? string.Empty), new MySqlParameter("@scale_name", obj.scale_name ?? string.Empty), new MySqlParameter("@serial_number", obj.serial_number ?? string.Empty), new MySqlParameter("@delete_flag", obj.delete_flag ?? string.Empty), new MySqlParameter("@create_time", obj.create_time ?? (object)DBNull.Value), new MySqlParameter("@create_user", obj.create_user ?? string.Empty), new MySqlParameter("@gross", obj.gross ?? string.Empty), new MySqlParameter("@tare", obj.tare ?? string.Empty));
				LogHelper.Debug(String.Format("记录：{0}新增完成，共{1}条结果", obj.id, insertCmd, result));
			}
			// A row count above zero marks the local record Uploaded. Zero marks it Error, the
			// state the ten-minute reset in ResetExpiredUploadState acts on.
			if (result > 0)
			{
				LogHelper.Debug(serialNumber + "，对接化验室---写入成功");
				SetZcUploadState(serialNumber, (int)UploadStatus.Uploaded);
			}
			else
			{
				LogHelper.Debug(serialNumber + "，对接化验室---写入失败");
				SetZcUploadState(serialNumber, (int)UploadStatus.Error);
			}
		}
		#endregion
	}

	/// <summary>
	/// 对接数据库配置
	/// </summary>
	public class MimetorDbSettings
    {
        #region Attributes
        /// <summary>
        /// Plain container for MySQL connection values: host, port, database, user, password and
        /// SSL mode. It mirrors the Mimetor* options above.
        /// </summary>
        private string _Ip;
        /// <summary>
        /// IP
        /// </summary>
        public string Ip { get { return _Ip; } set { _Ip = value; } }

        private int _Port;
        /// <summary>
        /// 端口
        /// </summary>
        public int Port { get { return _Port; } set { _Port = value; } }

        private string _Database;
        /// <summary>
        /// 数据库名
        /// </summary>
        public string Database { get { return _Database; } set { _Database = value; } }

        private string _User;
        /// <summary>
        /// 用户名
        /// </summary>
        public string User { get { return _User; } set { _User = value; } }

        private string _Password;
        /// <summary>
        /// 密码
        /// </summary>
        public string Password { get { return _Password; } set { _Password = value; } }

		/// <summary>
		/// Held as text, in the same form as the MimetorDbSslMode option, whose default is "none".
		/// </summary>
		private string _SslMode;
		public string SslMode { get { return _SslMode; } set { _SslMode = value; } }
        #endregion
    }
	#region 实体
	/// <summary>
	/// 对接数据表结构
	/// </summary>
	public class MimetorWeight
    {
		#region Attributes
		/// <summary>
		/// Holds the local record id with hyphens removed, and serves as the key for the existence
		/// check, the UPDATE filter and the INSERT.
		/// </summary>
		private string _id;
		public string id { get { return _id; } set { _id = value; } }

        /// <summary>
        /// Nullable so that an unset time is written as DBNull. The mapping above always assigns a
        /// value, so the null case does not arise.
        /// </summary>
        private DateTime? _measure_time;
        /// <summary>
        /// 磅单称重时间
        /// </summary>
        public DateTime? measure_time { get { return _measure_time; } set { _measure_time = value; } }

        private string _material_id;
        public string material_id { get { return _material_id; } set { _material_id = value; } }

        private string _material_name;
        /// <summary>
        /// 原材料名称
        /// </summary>
        public string material_name { get { return _material_name; } set { _material_name = value; } }

        /// <summary>
        /// Net weight as a string, taken from net_weight with zero when missing. gross and tare
        /// follow the same rule.
        /// </summary>
        private string _weight;
        /// <summary>
        /// 重量
        /// </summary>
        public string weight { get { return _weight; } set { _weight = value; } }

        /// <summary>
        /// Filled from the record's gross pound number.
        /// </summary>
        private string _scale_name;
		/// <summary>
		/// 装车地点
		/// </summary>
		public string scale_name { get { return _scale_name; } set { _scale_name = value; } }

        private string _serial_number;
        /// <summary>
        /// 磅单号
        /// </summary>
        public string serial_number { get { return _serial_number; } set { _serial_number = value; } }

        /// <summary>
        /// "1" for records whose status is exactly send or normal, "2" for the rest.
        /// </summary>
        private string _delete_flag;
        /// <summary>
        /// 删除标记
        /// </summary>
        public string delete_flag { get { return _delete_flag; } set { _delete_flag = value; } }

        private DateTime? _create_time;
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime? create_time { get { return _create_time; } set { _create_time = value; } }

        private string _create_user;
        /// <summary>
        /// 创建人
        /// </summary>
        public string create_user { get { return _create_user; } set { _create_user = value; } }

        /// <summary>
        /// Set only on the UPDATE path. It is parsed from the local update_time, and a failed parse
        /// gives DateTime.MinValue.
        /// </summary>
        private DateTime? _update_time;
        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime? update_time { get { return _update_time; } set { _update_time = value; } }

        private string _update_user;
        /// <summary>
        /// 更新人
        /// </summary>
        public string update_user { get { return _update_user; } set { _update_user = value; } }

        private string _sync_status;
        public string sync_status { get { return _sync_status; } set { _sync_status = value; } }

        /// <summary>
        /// Gross weight as a decimal string, zero when the local value is missing.
        /// </summary>
        private string _gross;
        /// <summary>
        /// 毛重
        /// </summary>
        public string gross { get { return _gross; } set { _gross = value; } }

        private string _tare;
        /// <summary>
        /// 皮重
        /// </summary>
        public string tare { get { return _tare; } set { _tare = value; } }

        #endregion
    }
	#endregion

}
