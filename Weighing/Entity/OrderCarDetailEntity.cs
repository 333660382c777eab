/*
 * Holds one OrderCarDetail row as a property bag. Each backing field is exposed through a property
 * carrying a Column attribute, and the class attributes name the table and the Id key. Only the
 * two BaseEntity overrides at the end carry behaviour: Create leaves every field unchanged, and
 * Modify writes the key it is given into Id. The audit fields, both times and both users, are
 * plain strings with no logic attached.
 */
using System;
using Weighing.Comm;

namespace Weighing.Entity
{
    [Weighing.Comm.Table("OrderCarDetail")]
    [PrimaryKey("Id")]
    [ExplicitColumns]
    public class OrderCarDetailEntity : BaseEntity
    {
        /// <summary>
        /// Nullable, so a new instance has no Id until a setter or Modify assigns one.
        /// </summary>
        private int? _id;

        private int? _ocid;

        private string _serialnumber;

        private string _carnumber;

        private string _transportunit;

        /// <summary>
        /// A three-state flag (null, true or false), and nothing in this class sets a default.
        /// </summary>
        private bool? _active;

        /// <summary>
        /// Kept as an opaque string, so nothing here compares or increments versions.
        /// </summary>
        private string _version;

        /// <summary>
        /// Both times are stored as strings, so this class does no formatting or parsing, and the
        /// format is whatever the writer supplies.
        /// </summary>
        private string _createtime;

        private string _updatetime;

        private string _createuser;

        private string _updateuser;

        public OrderCarDetailEntity() { }

        /// <summary>
        /// Id
        /// </summary>
        [Column("Id")]
        public int? Id
        {
            set
            {
                _id = value;
            }
            get
            {
                return _id;
            }
        }

        /// <summary>
        /// Ocid
        /// </summary>
        [Column("Ocid")]
        public int? Ocid
        {
            set
            {
                _ocid = value;
            }
            get
            {
                return _ocid;
            }
        }

        /// <summary>
        /// SerialNumber
        /// </summary>
        [Column("SerialNumber")]
        public string SerialNumber
        {
            set
            {
                _serialnumber = value;
            }
            get
            {
                return _serialnumber;
            }
        }

        /// <summary>
        /// CarNumber
        /// </summary>
        [Column("CarNumber")]
        public string CarNumber
        {
            set
            {
                _carnumber = value;
            }
            get
            {
                return _carnumber;
            }
        }

        /// <summary>
        /// TransportUnit
        /// </summary>
        [Column("TransportUnit")]
        public string TransportUnit
        {
            set
            {
                _transportunit = value;
            }
            get
            {
                return _transportunit;
            }
        }

        /// <summary>
        /// Active
        /// </summary>
        [Column("Active")]
        public bool? Active
        {
            set
            {
                _active = value;
            }
            get
            {
                return _active;
            }
        }

        /// <summary>
        /// Version
        /// </summary>
        [Column("Version")]
        public string Version
        {
            set
            {
                _version = value;
            }
            get
            {
                return _version;
            }
        }

        /// <summary>
        /// CreateTime
        /// </summary>
        [Column("CreateTime")]
        public string CreateTime
        {
            set
            {
                _createtime = value;
            }
            get
            {
                return _createtime;
            }
        }

        /// <summary>
        /// UpdateTime
        /// </summary>
        [Column("UpdateTime")]
        public string UpdateTime
        {
            set
            {
                _updatetime = value;
            }
            get
            {
                return _updatetime;
            }
        }

        /// <summary>
        /// CreateUser
        /// </summary>
        [Column("CreateUser")]
        public string CreateUser
        {
            set
            {
                _createuser = value;
            }
            get
            {
                return _createuser;
            }
        }

        /// <summary>
        /// UpdateUser
        /// </summary>
        [Column("UpdateUser")]
        public string UpdateUser
        {
            set
            {
                _updateuser = value;
            }
            get
            {
                return _updateuser;
            }
        }

        /// <summary>
        /// Left empty, so Id stays whatever the caller set, or null. Unlike
        /// PresetFieldEntity.Create, it generates no key.
        /// </summary>
        public override void Create()
        {

        }

        public override void Modify(dynamic keyValue)
        {
            // keyValue is dynamic, so the conversion to int? happens at run time. An int or null
            // is stored, but a value with no implicit conversion, such as the string "5", makes
            // the runtime binder throw.
            this.Id = keyValue;
        }
    }
}
