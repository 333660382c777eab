/*
 * Represents a PreSetFieldClass row keyed by the int PreFieldid, with AutoIncrement set to false.
 * Inside this class only the setter and Modify assign that key, because Create does nothing.
 * PresetInfoid is a string here, matching the string key of PresetFieldEntity.
 */
using Weighing.Comm;

namespace Weighing.Entity
{
    [Weighing.Comm.Table("PreSetFieldClass")]
    [PrimaryKey("PreFieldid", AutoIncrement = false)]
    [ExplicitColumns]
    public class PreSetFieldClassEntity : BaseEntity
    {
        /// <summary>
        /// Not nullable, so a new instance starts with key 0 until a value is assigned.
        /// </summary>
        private int _prefieldid;

        private string _presetinfoid;

        private string _prefieldname;

        private string _classid;

        public PreSetFieldClassEntity() { }

        /// <summary>
        /// PreFieldid
        /// </summary>
        [Column("PreFieldid")]
        public int PreFieldid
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
        /// classid
        /// </summary>
        [Column("classid")]
        public string classid
        {
            set
            {
                _classid = value;
            }
            get
            {
                return _classid;
            }
        }

        /// <summary>
        /// Empty, so no key is generated, unlike PresetFieldEntity.Create, which assigns a GUID
        /// string.
        /// </summary>
        public override void Create()
        {

        }

        public override void Modify(dynamic keyValue)
        {
            // The dynamic value is converted to int at run time. An int is stored, while null or a
            // string makes the runtime binder throw, because PreFieldid is not nullable.
            this.PreFieldid = keyValue;
        }
    }
}
