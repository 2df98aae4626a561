using System.Collections;
using System.Collections.Generic;

namespace BriviRel.Service.Utilities
{
    /// <summary>Copies objects into other types by their properties of the same name.</summary>
    public interface IMapper
    {
        /// <summary>
        /// A new T holding the source's values. With removeTimeZone, dates are kept as the clock
        /// showed them (their kind made unspecified), so no time zone shift applies later.
        /// </summary>
        T MapProperties<T>(object source, bool removeTimeZone = true) where T : new();

        /// <summary>Each item of the source mapped as MapProperties does; an empty list for null.</summary>
        List<T> MapListProperties<T>(IEnumerable source, bool removeTimeZone = true) where T : new();
    }
}
