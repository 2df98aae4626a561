using System;

namespace BriviRel.Core.Models
{
    /// <summary>A row of the driver's ranking page: the day (or the month's first day), the score and its rank.</summary>
    public class RankDriverItem
    {
        public DateTime Date { get; set; }

        public double Score { get; set; }

        public string Rank { get; set; }
    }
}
