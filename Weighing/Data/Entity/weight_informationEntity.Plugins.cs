namespace Weighing.Entity
{
    /// <summary>
    /// Columns of weight_information that the plug-in's customizers and the host's own upload dictionary read:
    /// calbedor's HTTP upload states (weight_/image_/plate_uploadstatus, reset when modifytime is within a day); nordemex GuFei's
    /// solid-waste type, axle standard, weighing mode and axle name (free_weights_type, weigh1, weigh_mode,
    /// weigh_axle_name); zc_api_timestamp, cleared with the other upload stamps by ResetErrorZcUploadState2; the
    /// EEDS upload state GetDataForEEDS selects on (MiveNex EnergyDeptIoT_Upload); the ticket columns
    /// GetUploadDictionary sends (welvovio LanreLix), from user_name on; SymeVan's balance weighing (the heavier and the
    /// lighter weigh, their difference and times, the user), written when the platform clears the truck; synenia
    /// TaltaRio's UploadResult ("True" once the record service answered); and GarmeRenAIShiBie's order code, AI cargo
    /// type and prediction id, which its AfterWeighing puts into the fields.
    /// </summary>
    public partial class weight_informationEntity
    {
        public int? weight_uploadstatus { get; set; }

        public int? image_uploadstatus { get; set; }

        public int? plate_uploadstatus { get; set; }

        public string modifytime { get; set; }

        public string free_weights_type { get; set; }

        public string weigh1 { get; set; }

        public string weigh_mode { get; set; }

        public string weigh_axle_name { get; set; }

        public long zc_api_timestamp { get; set; }

        public int? uploadEedsState { get; set; }

        public string user_name { get; set; }

        public string order_no { get; set; }

        public string car_no { get; set; }

        public string unit { get; set; }

        public string area_no { get; set; }

        public string car_type { get; set; }

        public string cart_id { get; set; }

        public string cart_type_name { get; set; }

        public string cart_weight { get; set; }

        public string characteristic { get; set; }

        public string goods_name { get; set; }

        public string gross_weight_if_zc { get; set; }

        public string gross_weight_time_if_zc { get; set; }

        public string hole_card_id { get; set; }

        public string hole_card_name { get; set; }

        public string hole_in_time { get; set; }

        public string hole_out_time { get; set; }

        public string is_grab_weight { get; set; }

        public string map_name { get; set; }

        public string net_weight_if_zc { get; set; }

        public string oven_card_id { get; set; }

        public string oven_card_name { get; set; }

        public string oven_in_time { get; set; }

        public string oven_out_time { get; set; }

        public string plan_id { get; set; }

        public string plan_in_time { get; set; }

        public string plan_out_time { get; set; }

        public string review_result { get; set; }

        public string sealup_no { get; set; }

        public string storedeal_code { get; set; }

        public string supplier { get; set; }

        public string tare_weight_if_zc { get; set; }

        public string tare_weight_time_if_zc { get; set; }

        public string ware_no { get; set; }

        public string weight_modified_reason { get; set; }

        public string weight_time_if_zc { get; set; }

        public decimal? balance_weight { get; set; }

        public decimal? balance_weight_2 { get; set; }

        public decimal? balance_weighing { get; set; }

        public string balance_weight_time { get; set; }

        public string balance_weighing_time { get; set; }

        public string balance_weight_user { get; set; }

        public string UploadResult { get; set; }

        public string GarmeRenTaskId { get; set; }

        public string GarmeRenPlateNumber { get; set; }

        public string GarmeRenPredictionId { get; set; }
    }

    /// <summary>
    /// The plan's upload state that car_planBLL.GetDataForEEDS selects on (null or 0 waiting; MiveNex EnergyDeptIoT_Upload),
    /// and the columns its plan pass writes: state (SetZcUploadState's 1 sent, 2 failed, 3 refused; ResetErrorZcUploadState
    /// puts 2 back to 1 every 5 minutes), upload_time and isBackWeigth (the platform's order number).
    /// </summary>
    public partial class car_planEntity
    {
        public int? data_status { get; set; }

        public int? state { get; set; }

        public System.DateTime? upload_time { get; set; }

        public string isBackWeigth { get; set; }
    }
}
