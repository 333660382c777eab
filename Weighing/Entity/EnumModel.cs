/*
 * Describes one enum value by its index, name and description text.
 */
using System;

namespace Weighing.Entity
{
     public class EnumModel
    {
        public int Index { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }
}
