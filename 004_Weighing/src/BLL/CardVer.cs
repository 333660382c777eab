using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.BLL
{
    public partial class CardVer: StandardVer
    {
        /// <summary>
        /// Both overrides delegate to the base overloads with argument 0.
        /// </summary>
        protected override void AddFieldDefinition()
        {
            AddFieldDefinition(0);
        }

        protected override void AddShowFieldsView()
        {
            AddShowFieldsView(0);
        }
    }
}
