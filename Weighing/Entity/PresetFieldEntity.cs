/*
 * Represents a PresetField row keyed by the string PresetInfoid, with AutoIncrement set to false.
 * Create fills that key with a fresh GUID string, and Modify overwrites it with a key passed in.
 */
using System;
using Weighing.Comm;

namespace Weighing.Entity
{
    [Weighing.Comm.Table("PresetField")]
    [PrimaryKey("PresetInfoid", AutoIncrement = false)]
    [ExplicitColumns]
    public class PresetFieldEntity : BaseEntity
    {
        private string _presetinfoid;

        /// <summary>
        /// A string here, while PreSetFieldClassEntity holds PreFieldid as an int, so matching the
        /// two needs a conversion.
        /// </summary>
        private string _prefieldid;

        private string _prefieldname;

        public PresetFieldEntity() { }

        /// <summary>
        /// PresetInfoid
        /// </summary>
        [Column("PresetInfoid")]
        public string PresetInfoid
        {
            set
            {
                _presetinfoid = value;
            }
            get
            {
                return _presetinfoid;
            }
        }

        /// <summary>
        /// PreFieldid
        /// </summary>
        [Column("PreFieldid")]
        public string PreFieldid
        {
            set
            {
                _prefieldid = value;
            }
            get
            {
                return _prefieldid;
            }
        }

        /// <summary>
        /// PreFieldName
        /// </summary>
        [Column("PreFieldName")]
        public string PreFieldName
        {
            set
            {
                _prefieldname = value;
            }
            get
            {
                return _prefieldname;
            }
        }

        /// <summary>
        /// 创建前
        /// </summary>
        public override void Create()
        {
            // Guid.ToString() gives the 36-character hyphenated lowercase form (hex groups of
            // 8-4-4-4-12). Calling Create again replaces any earlier key.
            this.PresetInfoid = Guid.NewGuid().ToString();
        }

        public override void Modify(dynamic keyValue)
        {
            // Converted from dynamic at run time. A string or null is stored, but an int or a Guid
            // throws, because neither converts implicitly to string.
            this.PresetInfoid = keyValue;
        }
    }
}
