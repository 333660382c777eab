using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.BLL
{
    public partial class CardVer: StandardVer
    {
        public CardVer(DogVerType dogVerType) : base(dogVerType)
        {
        }

        /// <summary>
        /// The card edition's field whitelist for the given variant is not part of the code, so
        /// the lists are left as they are.
        /// </summary>
        protected void AddFieldDefinition(int variant)
        {
        }

        protected void AddShowFieldsView(int variant)
        {
        }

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
