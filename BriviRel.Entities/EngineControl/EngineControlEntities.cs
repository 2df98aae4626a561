using System;

namespace BriviRel.Entities
{
    /// <summary>An engine on/off command to a vehicle's device, confirmed with the user's password.</summary>
    public class SendEngineControlRequest
    {
        public int CompanyID { get; set; }

        public long VehicleID { get; set; }

        public bool IsEngineOn { get; set; }

        public Guid UserID { get; set; }

        public string Password { get; set; }
    }

    /// <summary>The answer to a command: refused with the resource key of the reason.</summary>
    public class SendEngineControlResponse
    {
        public bool IsSuccess { get; set; }

        public string ErrorMessage { get; set; }
    }

    /// <summary>What became of an engine command sent by the company.</summary>
    public enum EngineControlState
    {
        /// <summary>Handed to the device.</summary>
        Sent = 1,

        /// <summary>Not handed on: the device had lost its connection.</summary>
        DeviceOffline = 2
    }

    /// <summary>A command of the list of commands sent (the page's grid rows).</summary>
    public class EngineControlHistory
    {
        public int OrderNumber { get; set; }

        public string VehiclePate { get; set; }

        public DateTime TimeAction { get; set; }

        public bool IsEngineOn { get; set; }

        public EngineControlState State { get; set; }

        /// <summary>The action's text, set by the screen in the user's language.</summary>
        public string ActionStr { get; set; }

        /// <summary>The state's text, set by the screen in the user's language.</summary>
        public string StateStr { get; set; }
    }
}
