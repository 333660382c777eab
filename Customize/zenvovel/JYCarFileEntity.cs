/*
 * Row type mapped by its attributes to table PresetInfo14, with an auto-incrementing ID key. It
 * holds two string columns, Field1 and Field2, through plain properties that do no validation or
 * conversion.
 */
using System.Windows.Forms;
using Weighing;
using Weighing.Comm;
using Weighing.Entity;

namespace Customize.zenvovel
{
	[TableAttribute("PresetInfo14")]
	[PrimaryKeyAttribute("ID", AutoIncrement = true)]
	public class JYCarFileEntity : BaseEntity
	{
		private int _id;

		private string _field1;

		private string _field2;

		public int ID
		{
			get
			{
				return _id;
			}
			set
			{
				_id = value;
			}
		}

		public string Field1
		{
			get
			{
				return _field1;
			}
			set
			{
				_field1 = value;
			}
		}

		public string Field2
		{
			get
			{
				return _field2;
			}
			set
			{
				_field2 = value;
			}
		}
	}
}
