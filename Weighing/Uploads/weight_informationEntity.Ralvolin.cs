namespace Weighing.Entity
{
    /// <summary>
    /// The upload state columns UpLoadRalvolinData writes on weight_information: the result of the
    /// weighing (广东高速非现场执法, gd_*) and out-vehicle (外廓尺寸检测&amp;预警, ec_*) uploads ('Y'
    /// when done, the status text and its time), the entry record's serial (sh) and the out
    /// record's serial linked to it (ec_sh); UpLoadRalvolinData_JY stamps ZCUploadTime on the
    /// row of its ticket number (WeighID). UpLoadFszcData finds the record by its order number
    /// (neworderno) and writes upload_ym_status (0 new, the column's default: its marks match only
    /// a value; 1 sent, 3 exit sent, 4 ready/retry, 11/12 no picture or video), its message and a
    /// miss count. UpLoadHDWzcData finds it by its number
    /// (wNumber) and writes uploadstatus (1 sent, 2 failed or in progress), uploadtime and the
    /// signature timestamp of the accepted upload (uploadcode). UpLoadRalvolinData_SZ finds the
    /// exit record by its id (CheckDataID) and writes OutUploadState (OutUploadState values), the
    /// fingerprint (OutUdp) and its times.
    /// </summary>
    public partial class weight_informationEntity
    {
        public string gd_result_data { get; set; }

        public string gd_result_time { get; set; }

        public string gd_data_result_data { get; set; }

        public string ec_result_data { get; set; }

        public string ec_result_time { get; set; }

        public string ec_data_result_data { get; set; }

        public string sh { get; set; }

        public string ec_sh { get; set; }

        public string ZCUploadTime { get; set; }

        public string WeighID { get; set; }

        public string neworderno { get; set; }

        [System.ComponentModel.DefaultValue(0)]
        public int upload_ym_status { get; set; }

        public string upload_ym_msg { get; set; }

        public int upload_ym_count { get; set; }

        public string wNumber { get; set; }

        public int uploadstatus { get; set; }

        public string uploadtime { get; set; }

        public string uploadcode { get; set; }

        public string CheckDataID { get; set; }

        public int OutUploadState { get; set; }

        public string OutUdp { get; set; }

        public string OutPreUploadTime { get; set; }

        public string OutUploadTime { get; set; }
    }
}
