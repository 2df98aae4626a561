/*
 * Pairs a named integer value with its display order.
 */
using System;

namespace BriviRel.Core.Models
{
    public class KpiRankModel
    {
        public String Name { get; set; }
        public int Value { get; set; }
        public int OrderDisPlay { get; set; }
    }
}
