/*
 * Maps a PresetInfo row of thirty text columns Field1 to Field30 plus IsCarFile and
 * ExpirationTime. PresetInfo1, 2, 3, 6, 14 and 15 entities inherit all of these and add only their
 * own Table attributes, so those tables share this column layout.
 */
using System;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.Entity
{
    /// <summary>
    /// PresetInfoEntity (表 PresetInfo)
    /// </summary>
    [Table("PresetInfo")]
    [PrimaryKey("ID", AutoIncrement = true)]
    public partial class PresetInfoEntity : BaseEntity
    {
        /// <summary>
        /// ID is the key, declared auto-incrementing, and every numbered subclass inherits it.
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// Field1 to Field30 are all strings, so numbers or dates placed here travel as text, and
        /// this class does not fix what any field means.
        /// </summary>
        public string Field1 { get; set; }

        public string Field2 { get; set; }

        public string Field3 { get; set; }

        public string Field4 { get; set; }

        public string Field5 { get; set; }

        public string Field6 { get; set; }

        public string Field7 { get; set; }

        public string Field8 { get; set; }

        public string Field9 { get; set; }

        public string Field10 { get; set; }

        public string Field11 { get; set; }

        public string Field12 { get; set; }

        public string Field13 { get; set; }

        public string Field14 { get; set; }

        public string Field15 { get; set; }

        public string Field16 { get; set; }

        public string Field17 { get; set; }

        public string Field18 { get; set; }

        public string Field19 { get; set; }

        public string Field20 { get; set; }

        public string Field21 { get; set; }

        public string Field22 { get; set; }

        public string Field23 { get; set; }

        public string Field24 { get; set; }

        public string Field25 { get; set; }

        public string Field26 { get; set; }

        public string Field27 { get; set; }

        public string Field28 { get; set; }

        public string Field29 { get; set; }

        public string Field30 { get; set; }

        /// <summary>
        /// IsCarFile and ExpirationTime are strings too, not bool or DateTime, so their values are
        /// not parsed by this class.
        /// </summary>
        public string IsCarFile { get; set; }

        public string ExpirationTime { get; set; }
    }
}
