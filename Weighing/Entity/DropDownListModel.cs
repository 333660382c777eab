/*
 * Holds one dropdown option: a code, a display name and a parent name.
 */
namespace Weighing.Entity
{
    public class DropDownListModel
    {
        public string FieldCode { get; set; }
        public string FieldName { get; set; }
        public string ParentName { get; set; }
    }
}
