using System;
using System.Linq;

namespace BriviRel.Core.Helpers
{
    /// <summary>The settings of the current company, as the server gave them after sign-in or a company switch.</summary>
    public static class CompanyConfigurationHelper
    {
        /// <summary>The vehicle list shows each vehicle's address, asked again on a timer.</summary>
        public static bool VehicleOnlineAddressEnabled => IsOn(nameof(VehicleOnlineAddressEnabled));

        /// <summary>The summary of the vehicles by status uses the new set of statuses.</summary>
        public static bool UseNewSummaryIconOnline => IsOn(nameof(UseNewSummaryIconOnline));

        /// <summary>A vehicle may be in several groups: the group screens let several groups be ticked.</summary>
        public static bool EnableOneVehicleInMultiGroup => IsOn(nameof(EnableOneVehicleInMultiGroup));

        /// <summary>How maintenance norms are counted: 1 by km, 2 by engine hours, otherwise both.</summary>
        public static int TypeNormMaintain => int.TryParse(StaticSettings.User?.CompanyConfigurations?.FirstOrDefault(x => x.Key == nameof(TypeNormMaintain))?.Value, out var type) ? type : 0;

        /// <summary>How many days back the deliveries are listed and searched (7 unless the company sets it).</summary>
        public static int AllowedDayView_DeliveryHistories => int.TryParse(StaticSettings.User?.CompanyConfigurations?.FirstOrDefault(x => x.Key == nameof(AllowedDayView_DeliveryHistories))?.Value, out var days) ? days : 7;

        private static bool IsOn(string key)
        {
            var value = StaticSettings.User?.CompanyConfigurations?.FirstOrDefault(x => x.Key == key)?.Value;
            return value == "1" || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
        }
    }
}
