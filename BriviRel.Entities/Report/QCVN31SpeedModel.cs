using System;

namespace BriviRel.Entities
{
    /// <summary>A row of the QCVN 31 speed report: the speed of one position the vehicle sent.</summary>
    public class QCVN31SpeedModel
    {
        public int OrderNumber { get; set; }

        public string PrivateCode { get; set; }

        /// <summary>When the position was sent.</summary>
        public DateTime DT { get; set; }

        /// <summary>km/h.</summary>
        public int Velocities { get; set; }
    }
}
