/*
 * Singleton data-access class for PresetInfo15Entity, with every operation inherited from DataDB.
 */
using Weighing.Entity;

namespace Weighing.BLL
{
    public class PresetInfo15BLL : DataDB<PresetInfo15Entity>
    {
        private PresetInfo15BLL() { }
        public static readonly PresetInfo15BLL Instance = new PresetInfo15BLL();
    }

}
