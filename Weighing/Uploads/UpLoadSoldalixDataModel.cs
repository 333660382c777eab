/*
 * Request and reply bodies for the weighing data push. WeighingData is one ticket and FileData is
 * one ticket's four pictures, and each is batched in a list wrapper with an int Serial. ReturnMsg
 * holds the reply code and message; LoginReturnMsg adds the token and WeightReturnMsg adds
 * nothing.
 */
using System;
using System.Collections.Generic;

namespace Weighing.Pribera
{
    /// <summary>称重数据推送平台（UpLoadSoldalixData）报文：称重数据、图片数据与返回值。</summary>
    public class UpLoadSoldalixDataModel
    {
        public class WeighingData
        {
            public string SiteID { get; set; }
            /// <summary>
            /// Serial is a string on a ticket but an int on both list wrappers.
            /// </summary>
            public string Serial { get; set; }
            public string CarNumber { get; set; }
            public string WeighingType { get; set; }
            public string DeliveryUint { get; set; }
            public string TakeDeliveryUint { get; set; }
            public string Goods { get; set; }
            public string Spec { get; set; }
            /// <summary>
            /// The weight_informationEntity columns with these names are strings, so each needs
            /// parsing into float, which keeps only about seven significant digits.
            /// </summary>
            public float CrossWeight { get; set; }
            public float Tare { get; set; }
            /// <summary>
            /// Misspelt names such as NetWeigth and DeliveryUint must stay as they are, since
            /// default JSON serialization uses property names as keys.
            /// </summary>
            public float NetWeigth { get; set; }
            public float DeductWeigth { get; set; }
            public float TrueWeight { get; set; }
            public float UintPrice { get; set; }
            public float Amount { get; set; }
            public float WeighingFee { get; set; }
            public string WeighPerson { get; set; }
            /// <summary>
            /// These are DateTime here, while the entity's CrossWeightTime and TareTime are
            /// strings.
            /// </summary>
            public DateTime CrossWeightTime { get; set; }
            public DateTime TareTime { get; set; }
            public string CrossWeightOpPerson { get; set; }
            public string TareOpPerson { get; set; }
            public string CrossWeightPoundNum { get; set; }
            public string TarePoundNum { get; set; }
            public string Mark { get; set; }
        }

        public class WeightimgDataList
        {
            public int Serial { get; set; }
            public List<WeighingData> Infos { get; set; }
        }

        public class FileData
        {
            public string SiteID { get; set; }
            public string WeightID { get; set; }
            public string CrossImg1 { get; set; }
            public string CrossImg2 { get; set; }
            public string TareImg1 { get; set; }
            public string TareImg2 { get; set; }
        }

        public class FileDataList
        {
            public int Serial { get; set; }
            public List<FileData> Infos { get; set; }
        }

        public class ReturnMsg
        {
            public int Code { get; set; }
            public string msg { get; set; }
        }

        public class LoginReturnMsg : ReturnMsg
        {
            public string token { get; set; }
        }

        /// <summary>
        /// This has the same members as ReturnMsg and only gives the weighing reply its own type.
        /// </summary>
        public class WeightReturnMsg : ReturnMsg
        {
        }
    }
}
