using System.IO;

namespace BriviRel.Core
{
    /// <summary>The phone's service that saves a file the app made (an Excel export) and opens it.</summary>
    public interface ISaveAndView
    {
        void SaveAndView(string fileName, string contentType, MemoryStream stream);
    }
}
