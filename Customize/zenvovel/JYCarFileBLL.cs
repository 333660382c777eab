/*
 * Single shared data-access object for JYCarFileEntity, built on the operations inherited from
 * DataDB.
 */
using System.Windows.Forms;
using Weighing;
using Weighing.Comm;

namespace Customize.zenvovel
{
	public class JYCarFileBLL : DataDB<JYCarFileEntity>
	{
		public static readonly JYCarFileBLL Instance = new JYCarFileBLL();

		private JYCarFileBLL()
		{
		}
	}
}
