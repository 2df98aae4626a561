/*
 * Reads the app's localized strings from the embedded table through one shared ResourceManager.
 * The manager is made on first use and then kept. Each string property asks it again on every
 * read, using the value of Culture at that moment, so no string is cached and a change of Culture
 * shows on the next read. Only keys that have a property here can be read as AppResources.X; any
 * other key is reached through ResourceManager.GetString.
 */
using System.Globalization;
using System.Resources;

namespace BriviRel.Service.Resource
{
    /// <summary>
    /// The app's string table (AppResources.resx, embedded in this assembly), written in the style
    /// of a resx designer class. Every key is read through <see cref="ResourceManager"/>; the
    /// properties below are the names the code reads directly as AppResources.X.
    /// </summary>
    public static class AppResources
    {
        /// <summary>
        /// Holds the manager once it is built and stays null until ResourceManager is first read.
        /// </summary>
        private static ResourceManager resourceManager;

        /// <summary>
        /// The resource manager over the embedded table.
        /// </summary>
        public static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                {
                    // The base name must match the embedded table's manifest name, which is the
                    // namespace plus the file name without .resx. If no table of that name is in
                    // the assembly, lookups throw MissingManifestResourceException instead of
                    // returning text.
                    resourceManager = new ResourceManager("BriviRel.Service.Resource.AppResources", typeof(AppResources).Assembly);
                }

                return resourceManager;
            }
        }

        /// <summary>
        /// The culture used for lookups. Null means the current UI culture. The app sets it from
        /// Settings.CurrentLanguage.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        /// <summary>
        /// Each property passes its own name as the key. A key that is in no table, for the culture
        /// or for any culture it falls back to, reads as null rather than throwing.
        /// </summary>
        public static string BGTForward_Label_Alert_Content
        {
            get
            {
                // With Culture null the lookup uses the thread's CurrentUICulture. With vi-VN, for
                // example, it tries vi-VN, then vi, then the neutral table.
                return ResourceManager.GetString("BGTForward_Label_Alert_Content", Culture);
            }
        }

        public static string BGTForward_Label_Enable_Alert
        {
            get
            {
                return ResourceManager.GetString("BGTForward_Label_Enable_Alert", Culture);
            }
        }

        public static string BGTForward_Placeholder_Find_Vehicle
        {
            get
            {
                return ResourceManager.GetString("BGTForward_Placeholder_Find_Vehicle", Culture);
            }
        }

        public static string BGTForward_Placeholder_Is_BGTForward
        {
            get
            {
                return ResourceManager.GetString("BGTForward_Placeholder_Is_BGTForward", Culture);
            }
        }

        public static string BGTForward_Title_Main
        {
            get
            {
                return ResourceManager.GetString("BGTForward_Title_Main", Culture);
            }
        }

        public static string Common_Button_Close
        {
            get
            {
                return ResourceManager.GetString("Common_Button_Close", Culture);
            }
        }

        public static string Common_Button_CloseForm
        {
            get
            {
                return ResourceManager.GetString("Common_Button_CloseForm", Culture);
            }
        }

        public static string Common_Button_Confirm
        {
            get
            {
                return ResourceManager.GetString("Common_Button_Confirm", Culture);
            }
        }

        public static string Common_Label_Vehicle
        {
            get
            {
                return ResourceManager.GetString("Common_Label_Vehicle", Culture);
            }
        }

        public static string Common_Message_NoData
        {
            get
            {
                return ResourceManager.GetString("Common_Message_NoData", Culture);
            }
        }

        /// <summary>
        /// The key literal, not the property name, decides what is read. Renaming a property alone
        /// leaves its text unchanged, while changing the string changes which entry is read.
        /// </summary>
        public static string ReportBusiness_Header_TitleEndAddress
        {
            get
            {
                return ResourceManager.GetString("ReportBusiness_Header_TitleEndAddress", Culture);
            }
        }

        public static string ReportBusiness_Header_TitleStartAddress
        {
            get
            {
                return ResourceManager.GetString("ReportBusiness_Header_TitleStartAddress", Culture);
            }
        }

        /// <summary>
        /// Lookups are case-sensitive by default, so the lower-case btn in a key below has to match
        /// the table exactly.
        /// </summary>
        public static string ReportDetailedFilter_CheckBox_NoChoosing
        {
            get
            {
                return ResourceManager.GetString("ReportDetailedFilter_CheckBox_NoChoosing", Culture);
            }
        }

        public static string ReportDetailedFilter_Combobox_ChoosingArrival
        {
            get
            {
                return ResourceManager.GetString("ReportDetailedFilter_Combobox_ChoosingArrival", Culture);
            }
        }

        public static string ReportDetailedFilter_Combobox_ChoosingDeparture
        {
            get
            {
                return ResourceManager.GetString("ReportDetailedFilter_Combobox_ChoosingDeparture", Culture);
            }
        }

        public static string ReportDetailedFilter_Label_MaximumDistance
        {
            get
            {
                return ResourceManager.GetString("ReportDetailedFilter_Label_MaximumDistance", Culture);
            }
        }

        public static string ReportDetailedFilter_Label_MinimumDistance
        {
            get
            {
                return ResourceManager.GetString("ReportDetailedFilter_Label_MinimumDistance", Culture);
            }
        }

        public static string ReportDetailedFilter_Label_TitlePage
        {
            get
            {
                return ResourceManager.GetString("ReportDetailedFilter_Label_TitlePage", Culture);
            }
        }

        public static string ReportDetailedFilter_btn_Apply
        {
            get
            {
                return ResourceManager.GetString("ReportDetailedFilter_btn_Apply", Culture);
            }
        }

        public static string ReportTemperature_Title_Table
        {
            get
            {
                return ResourceManager.GetString("ReportTemperature_Title_Table", Culture);
            }
        }
    }
}
