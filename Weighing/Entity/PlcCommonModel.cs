/*
 * Pairs a name string with a PlcControlTypeEnum value.
 */
using System;
using Weighing.Comm;

namespace Weighing.Entity
{
    public class PlcCommonModel
    {
        public string Name { get; set; }

        public PlcControlTypeEnum Type { get; set; }
    }
}
