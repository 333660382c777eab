/*
 * Pairs a list of weighbridge records with a token string.
 */
using System.Collections.Generic;

namespace Customize.albevex
{
    public class Data
    {
        public List<WeighBridge> data { get; set; }
        public string token { get; set; }
    }
}
