/*
 * Row model for weight_information_waring, keyed by a string id with AutoIncrement = false. It
 * carries a narrower set of weight_information's columns: serial number, car, gross weight and its
 * times, station, goods and weighing type, with no tare or net fields. It extends BaseEntity
 * rather than MemoModel.
 */
using System;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.Entity
{
    /// <summary>
    /// weight_information_waring (表 weight_information_waring)
    /// </summary>
    [Table("weight_information_waring")]
    [PrimaryKey("id", AutoIncrement = false)]
    public partial class weight_information_waring : BaseEntity
    {
        /// <summary>
        /// No Create override exists here, so whoever builds the row must set id before it is
        /// stored.
        /// </summary>
        public string id { get; set; }

        public string serial_number { get; set; }

        public string car_number { get; set; }

        public string data_status { get; set; }

        public string first_weighing_time { get; set; }

        public string gross_pound_number { get; set; }

        public string gross_weighman { get; set; }

        public decimal? gross_weight { get; set; }

        public string gross_weight_time { get; set; }

        public string pound_type { get; set; }

        public string remarks { get; set; }

        public string specification { get; set; }

        public string stationid { get; set; }

        public string stationname { get; set; }

        public string update_time { get; set; }

        public string update_user { get; set; }

        public string variety { get; set; }

        public string weighing_time { get; set; }

        public string weighing_type { get; set; }
    }
}
