/*
 * Maps the weightVoice table to a class that declares only ID, an integer key its attributes mark
 * auto-increment.
 */
using System;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.Entity
{
    /// <summary>
    /// weightVoiceEntity (表 weightVoice)
    /// </summary>
    [Table("weightVoice")]
    [PrimaryKey("ID", AutoIncrement = true)]
    public partial class weightVoiceEntity : BaseEntity
    {
        public int ID { get; set; }
    }
}
