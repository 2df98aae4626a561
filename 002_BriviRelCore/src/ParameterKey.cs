namespace BriviRel.Core
{
    /// <summary>The names under which the pages hand each other their navigation parameters.</summary>
    public static class ParameterKey
    {
        /// <summary>The transport order a form works on.</summary>
        public const string LVC = "LVC";

        /// <summary>Handed back by the transport order's forms once the order changed.</summary>
        public const string IsUpdateTransportOrder = "IsUpdateTransportOrder";

        /// <summary>The date a date picker opens on.</summary>
        public const string DataPicker = "DataPicker";

        /// <summary>The tag a date picker hands back with the date chosen.</summary>
        public const string PickerType = "PickerType";
    }
}
