using System;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.Entity.ThirdParty
{
    /// <summary>
    /// TWeightInfoEntity (表 TWeightInfo)
    /// </summary>
    [Table("TWeightInfo")]
    [PrimaryKey("ID", AutoIncrement = true)]
    public partial class TWeightInfoEntity : BaseEntity
    {
        public int ID { get; set; }

        public string FSerialNumber { get; set; }
    }
}
