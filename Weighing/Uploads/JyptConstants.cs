/*
 * Most members are plain texts, but the query constants are fragments that form valid SQL only
 * when joined in a fixed order. For SQLite (and the default), the query is uploadTaskSqlHead + a
 * day in configSqlDateFormart + uploadTaskSqlStation + station id + uploadTaskSqlLimit. For MySQL
 * and SQL Server, the query is the dialect prefix + station id + uploadTaskSqlEnd. The two update
 * statements are composite format strings for string.Format. Each value is pasted into quotes, so
 * a quote inside a value would end the SQL literal early.
 */
namespace Weighing.Pribera
{
    /// <summary>
    /// Names and texts of the transport-platform upload (UpLoadJyptData): request field names,
    /// HTTP header and content-type texts, the weighing-table columns it reads, and the queries
    /// that pick and mark the tickets to send (upload state in uploadZcState: 0 waiting, 1 sent,
    /// 2 failed; attempt time in zc_upload_time).
    /// </summary>
    public static class CommonLabel
    {
        // HTTP
        public const string English_Get = "GET";
        public const string English_Post = "POST";
        public const string Parameter_Put = "PUT";
        public const string HTTPconnector = "?";
        public const string TypeEncodingUTF8 = "utf-8";
        public const string ParameterJson = "application/json";
        public const string ParameterFrom = "application/x-www-form-urlencoded";
        /// <summary>
        /// Ends in "boundary=" so the boundary text must be appended, giving a full Content-Type
        /// such as "multipart/form-data; boundary=" followed by the boundary.
        /// </summary>
        public const string Parameter_Multipart = "multipart/form-data; boundary=";
        public const string Parameter_Accept = "*/*";
        public const string Parameter_UserAgent = "Mozilla/5.0";
        public const string Parameter_BoundaryPrefix = "----------";
        /// <summary>
        /// Used as a .NET numeric format string, "x" gives lowercase hexadecimal, e.g. 255
        /// formatted with it gives "ff".
        /// </summary>
        public const string Parameter_BoundaryFormat = "x";
        /// <summary>
        /// In a multipart body each part starts with CRLF, "--" and the boundary. The closing
        /// delimiter adds "--" and CRLF after the last boundary, as the multipart/form-data layout
        /// requires.
        /// </summary>
        public const string Parameter_BoundaryStart = "\r\n--";
        public const string Parameter_BoundaryLine = "\r\n";
        public const string Parameter_BoundaryEnd = "--\r\n";
        /// <summary>
        /// {0} is the field name and {1} its value. The empty line made by the two CRLF pairs
        /// separates the part header from its content.
        /// </summary>
        public const string Parameter_FormData = "Content-Disposition: form-data; name=\"{0}\"\r\n\r\n{1}";
        /// <summary>
        /// The trailing space is part of the text, so appending a token directly yields "Bearer "
        /// plus the token.
        /// </summary>
        public const string Parameter_Bearer = "Bearer ";
        public const string Heard_Authorization = "Authorization";
        public const string Heard_ClientID = "clientId";

        // request fields
        public const string Label_UserName = "username";
        public const string Label_Password = "password";
        public const string Label_GrantType = "grant_type";
        public const string Label_Scope = "scope";
        /// <summary>
        /// The text "server" is the value paired with Label_Scope.
        /// </summary>
        public const string Label_ScopeValue = "server";
        public const string Label_token = "token";
        public const string Label_DriverName = "driverName";
        public const string Label_DrivePhone = "driverPhone";
        public const string Label_ElectronicNumber = "electronicNumber";
        public const string Label_ElectronicNo = "electronicNo";
        public const string Label_VehicleNum = "vehicleNum";
        public const string Label_VehicleNo = "vehicleNo";
        public const string Label_createUserName = "createUserName";
        public const string Label_sandSite = "sandSite";
        public const string labelsandSiteCode = "sandSiteCode";
        public const string Label_waybillNo = "waybillNo";
        public const string Label_writeCard = "writeCard";

        // values
        public const string YesOrNo_False = "0";
        public const string Status_Prepare = "1";

        // weighing-table columns
        public const string NOs = "serial_number";
        public const string Label_CarNumber = "car_number";
        public const string UploadTaskJsonPoundType = "pound_type";
        public const string UploadTask_consigner = "consigner";
        public const string UploadTask_consignee = "consignee";
        public const string UploadTask_Variety = "variety";
        public const string UploadTask_Specification = "specification";
        public const string UploadTask_GrossWeight = "gross_weight";
        public const string UploadTask_TareWeight = "tare_weight";
        public const string UploadTask_NetWeight = "net_weight";
        public const string UploadTask_Price = "price";
        public const string UploadTask_Money = "money";
        public const string UploadTask_Coefficient = "coefficient";
        public const string UploadTask_Capacity = "capacity";
        public const string UploadTask_weighingCharges = "weighing_charges";
        public const string UploadTask_Gross_Man = "gross_weighman";
        public const string UploadTask_Tare_Man = "tare_weighman";
        public const string UploadTask_GrossDate = "gross_weight_time";
        public const string UploadTask_TareDate = "tare_weight_time";
        public const string UploadTask_FirstDate = "first_weighing_time";
        public const string UploadTask_SecondDate = "second_weighing_time";
        public const string UploadTask_InDate = "weighing_time";
        public const string UploadTask_UpDateTime = "update_time";
        public const string UploadTask_UpLoadUSER_Name = "update_user";
        public const string UploadTask_PrintCount = "times_of_prints";
        public const string UploadTask_Operation = "weighing_mode";

        // queries: today's waiting tickets of the station (SQLite/default), or the station's waiting tickets
        public const string configSqlDateFormart = "yyyy-MM-dd";
        /// <summary>
        /// The SQLite and default query: ifnull counts a NULL uploadZcState as 0 (waiting), and
        /// limit 20 caps each batch at twenty tickets.
        /// </summary>
        public const string uploadTaskSqlHead = "select * from weight_information where weighing_time >= '";
        public const string uploadTaskSqlStation = "' and stationid = '";
        public const string uploadTaskSqlLimit = "' and ifnull(uploadZcState,0) = 0 limit 20";
        /// <summary>
        /// The MySQL form has no limit, so every waiting ticket of the station is returned in one
        /// batch.
        /// </summary>
        public const string uploadTaskMySql = "select * from weight_information where ifnull(uploadZcState,0) = 0 and stationid = '";
        /// <summary>
        /// The SQL Server form uses isnull and top 20 instead of ifnull and limit.
        /// </summary>
        public const string uploadTaskSqlServer = "select top 20 * from weight_information where isnull(uploadZcState,0) = 0 and stationid = '";
        public const string uploadTaskSqlEnd = "'";
        /// <summary>{0} state, {1} attempt time, {2} serial number</summary>
        public const string uploadDaySql = "update weight_information set uploadZcState = {0}, zc_upload_time = '{1}' where serial_number = '{2}'";
        /// <summary>{0} upload time, {1} serial number</summary>
        public const string uploadSuccessSql = "update weight_information set uploadZcState = 1, zc_upload_time = '{0}' where serial_number = '{1}'";
    }

    /// <summary>称重方式（weighing_mode 的值）</summary>
    public static class Tips
    {
        /// <summary>
        /// Stored as text in weighing_mode. A comparison must use these exact Chinese strings.
        /// </summary>
        public const string Operation_Manual = "手动";
        /// <summary>
        /// Operation_CarNo holds the automatic value, not a plate number.
        /// </summary>
        public const string Operation_CarNo = "自动";
    }

    /// <summary>
    /// tokenErrorTip ends in a colon so the failure detail can be appended after it.
    /// </summary>
    public static class CommonTips
    {
        public const string tokenErrorTip = "获取token失败：";
        public const string CommonTips_Error_GetServiceAddressFail = "获取服务地址失败";
    }

    /// <summary>日志名</summary>
    public static class Signal
    {
        /// <summary>
        /// Logger name shared by the upload code's general log entries.
        /// </summary>
        public const string Global = "Global";
    }
}
