using System.Windows.Forms;

namespace Weighing
{
    /// <summary>
    /// A data form that also exposes its plan button to callers.
    /// </summary>
    public interface IDataEditForm : IDataForm
    {
        /// <summary>
        /// Gets the btn plan.
        /// </summary>
        Button BtnPlan { get; }
    }
}
