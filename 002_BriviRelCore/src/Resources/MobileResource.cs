/*
 * Turns string-table keys into text in the language set on AppResources.Culture. Every path ends
 * in GetOrDefault. Get passes the key as its own fallback. The two Common_Property_* methods feed
 * Get's result to string.Format. Each named property calls Get with a literal equal to its own
 * name. Nothing is cached, so every read asks the ResourceManager again and sees a culture change
 * at once, and a key with no entry comes back as the key itself, so a missing translation shows
 * instead of a blank.
 */
using BriviRel.Service.Resource;

namespace BriviRel.Core.Resources
{
    /// <summary>
    /// Strings of the app's string table (BriviRel.Service.Resource.AppResources) by key. The
    /// lookup uses AppResources.Culture, so every text follows the language the app sets there.
    /// </summary>
    public static class MobileResource
    {
        /// <summary>
        /// Returns the text for a key, such as an error key sent by the server. When the table has
        /// no entry for the key, the key itself is returned, so an unknown server message still
        /// shows something.
        /// </summary>
        public static string Get(string key)
        {
            // Passing the key as the fallback is what makes a missing entry come back as its key:
            // Get("Login_Button_Login") with no entry returns "Login_Button_Login". A null key
            // returns null and an empty key returns the empty string, because GetOrDefault hands
            // the fallback back unchanged in both cases.
            return GetOrDefault(key, key);
        }

        /// <summary>
        /// Returns the text for a key, or <paramref name="defaultValue"/> when the table has none.
        /// </summary>
        public static string GetOrDefault(string key, string defaultValue)
        {
            // Checked before the lookup because ResourceManager.GetString throws
            // ArgumentNullException for a null name; an empty name could only miss, so both go
            // straight to the fallback without touching the table.
            if (string.IsNullOrEmpty(key))
            {
                return defaultValue;
            }

            // A null AppResources.Culture makes ResourceManager use the current UI culture. Names
            // are matched exactly and case-sensitively. A culture without the entry falls back
            // through its parent cultures to the neutral table before null comes back. GetString
            // still throws when no resources exist for the culture or the neutral one, or when the
            // entry is not a string, and neither case is caught here.
            var value = AppResources.ResourceManager.GetString(key, AppResources.Culture);
            // Only null is replaced: an entry stored as the empty string is returned as empty, so
            // a blank translation shows nothing rather than the key.
            return value ?? defaultValue;
        }

        /// <summary>
        /// Validation message for a field that must not contain the given characters, for example
        /// "New password must not contain the characters ' \" &lt; &gt;".
        /// </summary>
        public static string Common_Property_DangerousCharShow(string fieldName, string dangerousChars)
        {
            // The table text is the format string, with {0} the field name and {1} the character
            // list. With no entry, Get returns the key, which has no placeholders, so both
            // arguments are dropped and only the key is shown. A null argument formats as empty,
            // and a {2} or higher in the entry makes string.Format throw FormatException.
            return string.Format(Get("Common_Property_DangerousCharShow"), fieldName, dangerousChars);
        }

        /// <summary>
        /// Validation message for a field that must not contain special characters.
        /// </summary>
        public static string Common_Property_DangerousChars(string fieldName)
        {
            // Works like the method above with a single argument, so the entry may use only {0}; a
            // {1} in it throws FormatException. Example: an entry "{0} must not contain special
            // characters" with fieldName "Name" gives "Name must not contain special characters".
            return string.Format(Get("Common_Property_DangerousChars"), fieldName);
        }

        /// <summary>
        /// Each property below returns Get of a literal spelled exactly like the property's name.
        /// The table is searched for the literal, not the property name. Renaming the property
        /// leaves the lookup working. Editing the literal without a matching table entry makes the
        /// property return the new literal as its text.
        /// </summary>
        public static string ListVehicleTab_Label_Title
        {
            get
            {
                return Get("ListVehicleTab_Label_Title");
            }
        }

        /// <summary>
        /// As a getter rather than a stored field, it repeats the lookup on every read. A read
        /// after AppResources.Culture changes gets the new language, while a string already copied
        /// into a control keeps the old one until it is read again.
        /// </summary>
        public static string AccountTab_Label_MyInformation
        {
            get
            {
                return Get("AccountTab_Label_MyInformation");
            }
        }

        /// <summary>
        /// Worked case of the fallback: with no "Login_Button_Login" entry in the current, parent
        /// or neutral table, this returns the text "Login_Button_Login", so the button shows the
        /// key rather than nothing.
        /// </summary>
        public static string Login_Button_Login
        {
            get
            {
                return Get("Login_Button_Login");
            }
        }

        public static string Login_Label_ForgotPassword
        {
            get
            {
                return Get("Login_Label_ForgotPassword");
            }
        }

        public static string Login_Label_Remember
        {
            get
            {
                return Get("Login_Label_Remember");
            }
        }

        /// <summary>
        /// Returned as stored: no property here calls string.Format, so any placeholder in an entry
        /// reaches the caller unfilled. The password and user-name messages are two separate
        /// entries.
        /// </summary>
        public static string Login_Validate_Password
        {
            get
            {
                return Get("Login_Validate_Password");
            }
        }

        public static string Login_Validate_UserName
        {
            get
            {
                return Get("Login_Validate_UserName");
            }
        }

        /// <summary>
        /// Lookup matches whole names only: "AlertConfig_Label_All",
        /// "AlertConfig_Label_All_Vehicle" and "AlertConfig_Label_All_Warnings" are three separate
        /// entries, and an entry for the shorter key never stands in for a longer one.
        /// </summary>
        public static string AlertConfig_Content_ConfirmDelete
        {
            get
            {
                return Get("AlertConfig_Content_ConfirmDelete");
            }
        }

        public static string AlertConfig_Label_All
        {
            get
            {
                return Get("AlertConfig_Label_All");
            }
        }

        public static string AlertConfig_Label_All_Vehicle
        {
            get
            {
                return Get("AlertConfig_Label_All_Vehicle");
            }
        }

        public static string AlertConfig_Label_All_Warnings
        {
            get
            {
                return Get("AlertConfig_Label_All_Warnings");
            }
        }

        public static string AlertConfig_Label_Alter
        {
            get
            {
                return Get("AlertConfig_Label_Alter");
            }
        }

        public static string AlertConfig_Label_ConfirmDelete
        {
            get
            {
                return Get("AlertConfig_Label_ConfirmDelete");
            }
        }

        public static string AlertConfig_Label_Error_Alert_Exist_Vehicle
        {
            get
            {
                return Get("AlertConfig_Label_Error_Alert_Exist_Vehicle");
            }
        }

        public static string AlertConfig_Label_Error_Alert_Reselect
        {
            get
            {
                return Get("AlertConfig_Label_Error_Alert_Reselect");
            }
        }

        public static string AlertConfig_Label_Warning_Time
        {
            get
            {
                return Get("AlertConfig_Label_Warning_Time");
            }
        }

        public static string AlertDetail_Label_TitlePage
        {
            get
            {
                return Get("AlertDetail_Label_TitlePage");
            }
        }

        /// <summary>
        /// The listing's outcome texts (added, updated, delete failed, delete succeeded, server
        /// error) are five independent entries, and each needs its own translation in every
        /// language the table carries.
        /// </summary>
        public static string AlertListing_Message_Added
        {
            get
            {
                return Get("AlertListing_Message_Added");
            }
        }

        public static string AlertListing_Message_DeleteFailed
        {
            get
            {
                return Get("AlertListing_Message_DeleteFailed");
            }
        }

        public static string AlertListing_Message_DeleteSuccess
        {
            get
            {
                return Get("AlertListing_Message_DeleteSuccess");
            }
        }

        public static string AlertListing_Message_ServerError
        {
            get
            {
                return Get("AlertListing_Message_ServerError");
            }
        }

        public static string AlertListing_Message_Updated
        {
            get
            {
                return Get("AlertListing_Message_Updated");
            }
        }

        public static string BGTForward_Message_Check_BGT_Checkbox
        {
            get
            {
                return Get("BGTForward_Message_Check_BGT_Checkbox");
            }
        }

        /// <summary>
        /// The seat and tonnage prompts here and BGTForward_Message_Tonnage_Or_Seat below are three
        /// distinct entries; no text is built from another.
        /// </summary>
        public static string BGTForward_Message_Input_Seat
        {
            get
            {
                return Get("BGTForward_Message_Input_Seat");
            }
        }

        public static string BGTForward_Message_Input_Tonnage
        {
            get
            {
                return Get("BGTForward_Message_Input_Tonnage");
            }
        }

        public static string BGTForward_Message_Not_Enough_Info
        {
            get
            {
                return Get("BGTForward_Message_Not_Enough_Info");
            }
        }

        public static string BGTForward_Message_Save_Failed
        {
            get
            {
                return Get("BGTForward_Message_Save_Failed");
            }
        }

        public static string BGTForward_Message_Save_Success
        {
            get
            {
                return Get("BGTForward_Message_Save_Success");
            }
        }

        /// <summary>
        /// The forwarded and not-forwarded labels are two entries; neither is derived from the
        /// other, so a status shown with them needs both keys in the table.
        /// </summary>
        public static string BGTForward_Label_Forwarded
        {
            get
            {
                return Get("BGTForward_Label_Forwarded");
            }
        }

        public static string BGTForward_Label_Not_Forwarded
        {
            get
            {
                return Get("BGTForward_Label_Not_Forwarded");
            }
        }

        public static string BGTForward_Message_Tonnage_Or_Seat
        {
            get
            {
                return Get("BGTForward_Message_Tonnage_Or_Seat");
            }
        }

        public static string BGTForward_Message_Vehicle_Not_Set_Forward
        {
            get
            {
                return Get("BGTForward_Message_Vehicle_Not_Set_Forward");
            }
        }

        /// <summary>
        /// BrandLookUp_NoData is one of three no-data keys in this class, with
        /// Common_Message_NoData and Common_NoData. They are looked up independently and may read
        /// differently per language.
        /// </summary>
        public static string BrandLookUp_NoData
        {
            get
            {
                return Get("BrandLookUp_NoData");
            }
        }

        public static string BrandLookUp_Search
        {
            get
            {
                return Get("BrandLookUp_Search");
            }
        }

        /// <summary>
        /// Camera_Label_Undefined and the Camera_Lable_* properties spell that segment differently
        /// in their literals. Each literal must match its own table key character for character, so
        /// the two spellings are distinct keys.
        /// </summary>
        public static string Camera_Label_Undefined
        {
            get
            {
                return Get("Camera_Label_Undefined");
            }
        }

        public static string Camera_Lable_AllChannel
        {
            get
            {
                return Get("Camera_Lable_AllChannel");
            }
        }

        public static string Camera_Lable_Channel
        {
            get
            {
                return Get("Camera_Lable_Channel");
            }
        }

        public static string Camera_Lable_ListVideo
        {
            get
            {
                return Get("Camera_Lable_ListVideo");
            }
        }

        public static string Camera_Message_SaveImageSuccess
        {
            get
            {
                return Get("Camera_Message_SaveImageSuccess");
            }
        }

        /// <summary>
        /// The channel-2 and streaming subscription messages are separate entries; this class does
        /// not check any subscription itself.
        /// </summary>
        public static string Camera_Message_Subscription_Not_Support_Channel2
        {
            get
            {
                return Get("Camera_Message_Subscription_Not_Support_Channel2");
            }
        }

        public static string Camera_Message_Subscription_Not_Support_Streaming
        {
            get
            {
                return Get("Camera_Message_Subscription_Not_Support_Streaming");
            }
        }

        /// <summary>
        /// ChangePassword_Message_CannotUsePass, WeakPass, MediumPass and StrongPass line up by
        /// name with PasswordScore's four values. Nothing in this class maps a score to its
        /// message, so that choice is made by the caller.
        /// </summary>
        public static string ChangePassword_Label_NewPassword
        {
            get
            {
                return Get("ChangePassword_Label_NewPassword");
            }
        }

        public static string ChangePassword_Message_AcceptUseWeakPass
        {
            get
            {
                return Get("ChangePassword_Message_AcceptUseWeakPass");
            }
        }

        public static string ChangePassword_Message_CannotUsePass
        {
            get
            {
                return Get("ChangePassword_Message_CannotUsePass");
            }
        }

        /// <summary>
        /// Header, Body1 and Body2 are three entries. A dialog built from them shows the key of any
        /// missing one in place of that part, while the other parts still appear translated.
        /// </summary>
        public static string ChangePassword_Message_ConfirmKeepOldPass_Body1
        {
            get
            {
                return Get("ChangePassword_Message_ConfirmKeepOldPass_Body1");
            }
        }

        public static string ChangePassword_Message_ConfirmKeepOldPass_Body2
        {
            get
            {
                return Get("ChangePassword_Message_ConfirmKeepOldPass_Body2");
            }
        }

        public static string ChangePassword_Message_ConfirmKeepOldPass_Header
        {
            get
            {
                return Get("ChangePassword_Message_ConfirmKeepOldPass_Header");
            }
        }

        public static string ChangePassword_Message_LoginAgain
        {
            get
            {
                return Get("ChangePassword_Message_LoginAgain");
            }
        }

        public static string ChangePassword_Message_LogoutDevice
        {
            get
            {
                return Get("ChangePassword_Message_LogoutDevice");
            }
        }

        public static string ChangePassword_Message_MediumPass
        {
            get
            {
                return Get("ChangePassword_Message_MediumPass");
            }
        }

        public static string ChangePassword_Message_StrongPass
        {
            get
            {
                return Get("ChangePassword_Message_StrongPass");
            }
        }

        public static string ChangePassword_Message_WeakPass
        {
            get
            {
                return Get("ChangePassword_Message_WeakPass");
            }
        }

        /// <summary>
        /// These validation texts are only messages: none of the password rules they name (length,
        /// letters and digits, special characters, spaces, accents, blacklist, reuse of the old
        /// password) is checked in this class.
        /// </summary>
        public static string ChangePassword_Validate_ConfirmPasswordEmpty
        {
            get
            {
                return Get("ChangePassword_Validate_ConfirmPasswordEmpty");
            }
        }

        public static string ChangePassword_Validate_NewPasswordConfirmInvalid
        {
            get
            {
                return Get("ChangePassword_Validate_NewPasswordConfirmInvalid");
            }
        }

        public static string ChangePassword_Validate_NewPasswordContainsAtLeastOneSpecialCharacter
        {
            get
            {
                return Get("ChangePassword_Validate_NewPasswordContainsAtLeastOneSpecialCharacter");
            }
        }

        public static string ChangePassword_Validate_NewPasswordContainsBothNumberAndLetter
        {
            get
            {
                return Get("ChangePassword_Validate_NewPasswordContainsBothNumberAndLetter");
            }
        }

        public static string ChangePassword_Validate_NewPasswordEmpty
        {
            get
            {
                return Get("ChangePassword_Validate_NewPasswordEmpty");
            }
        }

        public static string ChangePassword_Validate_NewPasswordInBlackList
        {
            get
            {
                return Get("ChangePassword_Validate_NewPasswordInBlackList");
            }
        }

        public static string ChangePassword_Validate_NewPasswordIsSameOldPassword
        {
            get
            {
                return Get("ChangePassword_Validate_NewPasswordIsSameOldPassword");
            }
        }

        public static string ChangePassword_Validate_NewPasswordMaxLenght
        {
            get
            {
                return Get("ChangePassword_Validate_NewPasswordMaxLenght");
            }
        }

        /// <summary>
        /// NewPasswordMinLenght and NewPasswordMinLenght8 are two entries; the number is part of
        /// the second key only, and no length is passed into either text here.
        /// </summary>
        public static string ChangePassword_Validate_NewPasswordMinLenght
        {
            get
            {
                return Get("ChangePassword_Validate_NewPasswordMinLenght");
            }
        }

        public static string ChangePassword_Validate_NewPasswordMinLenght8
        {
            get
            {
                return Get("ChangePassword_Validate_NewPasswordMinLenght8");
            }
        }

        public static string ChangePassword_Validate_NotAccented
        {
            get
            {
                return Get("ChangePassword_Validate_NotAccented");
            }
        }

        public static string ChangePassword_Validate_NotSpace
        {
            get
            {
                return Get("ChangePassword_Validate_NotSpace");
            }
        }

        public static string ChangePassword_Validate_OldPasswordEmpty
        {
            get
            {
                return Get("ChangePassword_Validate_OldPasswordEmpty");
            }
        }

        public static string ChangePassword_Validate_OldPasswordInvalid
        {
            get
            {
                return Get("ChangePassword_Validate_OldPasswordInvalid");
            }
        }

        public static string ChartFuelReport_Tank
        {
            get
            {
                return Get("ChartFuelReport_Tank");
            }
        }

        /// <summary>
        /// The actual-score and display-score chart titles are separate entries; a chart showing
        /// both needs both keys.
        /// </summary>
        public static string Chart_Title_ScoreActual
        {
            get
            {
                return Get("Chart_Title_ScoreActual");
            }
        }

        public static string Chart_Title_ScoreDisplay
        {
            get
            {
                return Get("Chart_Title_ScoreDisplay");
            }
        }

        /// <summary>
        /// Button and label words are kept under separate keys: Common_Button_Close and
        /// Common_Label_Close, or Common_Button_Yes, Common_Label_Yes and SupportClient_Text_Yes,
        /// are looked up independently, so editing one entry changes no other.
        /// </summary>
        public static string Common_Button_Cancel
        {
            get
            {
                return Get("Common_Button_Cancel");
            }
        }

        public static string Common_Button_Close
        {
            get
            {
                return Get("Common_Button_Close");
            }
        }

        public static string Common_Button_OK
        {
            get
            {
                return Get("Common_Button_OK");
            }
        }

        public static string Common_Button_Save
        {
            get
            {
                return Get("Common_Button_Save");
            }
        }

        public static string Common_Button_Send
        {
            get
            {
                return Get("Common_Button_Send");
            }
        }

        public static string Common_Button_Yes
        {
            get
            {
                return Get("Common_Button_Yes");
            }
        }

        public static string Common_Label_All
        {
            get
            {
                return Get("Common_Label_All");
            }
        }

        public static string Common_Label_Close
        {
            get
            {
                return Get("Common_Label_Close");
            }
        }

        public static string Common_Label_Contact
        {
            get
            {
                return Get("Common_Label_Contact");
            }
        }

        public static string Common_Label_No
        {
            get
            {
                return Get("Common_Label_No");
            }
        }

        public static string Common_Label_Notification
        {
            get
            {
                return Get("Common_Label_Notification");
            }
        }

        /// <summary>
        /// The from-date and to-date placeholders come back as stored; no date is inserted into
        /// them here.
        /// </summary>
        public static string Common_Label_PlaceHolder_FromDate
        {
            get
            {
                return Get("Common_Label_PlaceHolder_FromDate");
            }
        }

        public static string Common_Label_PlaceHolder_ToDate
        {
            get
            {
                return Get("Common_Label_PlaceHolder_ToDate");
            }
        }

        public static string Common_Label_Select_Channel
        {
            get
            {
                return Get("Common_Label_Select_Channel");
            }
        }

        public static string Common_Label_Yes
        {
            get
            {
                return Get("Common_Label_Yes");
            }
        }

        /// <summary>
        /// The literal must stay "Common_Message_ErrorExportExcell" exactly to find its entry; its
        /// success counterpart, Common_Message_SuccessExportExcell, is a separate key further down.
        /// </summary>
        public static string Common_Message_ErrorExportExcell
        {
            get
            {
                return Get("Common_Message_ErrorExportExcell");
            }
        }

        /// <summary>
        /// Common_Message_ErrorFromDateBiggerToDate and Route_Label_StartDateMustSmallerThanEndDate
        /// further down are different entries. This class compares no dates itself, and the
        /// search-range limits in ErrorOverDateSearch and RequiredDateTimeOver come only from the
        /// entry text.
        /// </summary>
        public static string Common_Message_ErrorFromDateBiggerToDate
        {
            get
            {
                return Get("Common_Message_ErrorFromDateBiggerToDate");
            }
        }

        public static string Common_Message_ErrorIsNotRuleFromDate
        {
            get
            {
                return Get("Common_Message_ErrorIsNotRuleFromDate");
            }
        }

        public static string Common_Message_ErrorIsNotRuleToDate
        {
            get
            {
                return Get("Common_Message_ErrorIsNotRuleToDate");
            }
        }

        public static string Common_Message_ErrorOverDateSearch
        {
            get
            {
                return Get("Common_Message_ErrorOverDateSearch");
            }
        }

        public static string Common_Message_ErrorTryAgain
        {
            get
            {
                return Get("Common_Message_ErrorTryAgain");
            }
        }

        public static string Common_Message_ErrorTryLater
        {
            get
            {
                return Get("Common_Message_ErrorTryLater");
            }
        }

        /// <summary>
        /// The photo, video and GPS not-supported messages are three entries, one per feature; none
        /// falls back to another when missing.
        /// </summary>
        public static string Common_Message_Feature_Car_Not_Support_Photo
        {
            get
            {
                return Get("Common_Message_Feature_Car_Not_Support_Photo");
            }
        }

        public static string Common_Message_Feature_Car_Not_Support_Video
        {
            get
            {
                return Get("Common_Message_Feature_Car_Not_Support_Video");
            }
        }

        public static string Common_Message_Feature_Not_Support_GPS
        {
            get
            {
                return Get("Common_Message_Feature_Not_Support_GPS");
            }
        }

        public static string Common_Message_NoAddress
        {
            get
            {
                return Get("Common_Message_NoAddress");
            }
        }

        public static string Common_Message_NoData
        {
            get
            {
                return Get("Common_Message_NoData");
            }
        }

        /// <summary>
        /// ListIssue_Label_Title sits among the Common_Message_* properties, but the order of
        /// properties in this class has no effect on lookup.
        /// </summary>
        public static string ListIssue_Label_Title
        {
            get
            {
                return Get("ListIssue_Label_Title");
            }
        }

        public static string Common_Message_NotFindYourCar
        {
            get
            {
                return Get("Common_Message_NotFindYourCar");
            }
        }

        public static string Common_Message_NotPermission
        {
            get
            {
                return Get("Common_Message_NotPermission");
            }
        }

        /// <summary>
        /// Selecting a vehicle has several unrelated keys: Common_Message_PleaseSelectVehicle,
        /// Common_Message_RequiredVehicle, InsuranceInfor_Message_Select_Vehicle and
        /// SOS_Message_Select_Vehicle each reach their own entry.
        /// </summary>
        public static string Common_Message_PleaseSelectVehicle
        {
            get
            {
                return Get("Common_Message_PleaseSelectVehicle");
            }
        }

        public static string Common_Message_Processing
        {
            get
            {
                return Get("Common_Message_Processing");
            }
        }

        public static string Common_Message_RequiredDateTimeOver
        {
            get
            {
                return Get("Common_Message_RequiredDateTimeOver");
            }
        }

        public static string Common_Message_RequiredVehicle
        {
            get
            {
                return Get("Common_Message_RequiredVehicle");
            }
        }

        public static string Common_Message_SearchText
        {
            get
            {
                return Get("Common_Message_SearchText");
            }
        }

        public static string Common_Message_Search_Day
        {
            get
            {
                return Get("Common_Message_Search_Day");
            }
        }

        public static string Common_Message_Search_Month
        {
            get
            {
                return Get("Common_Message_Search_Month");
            }
        }

        public static string Common_Message_SelectCompany
        {
            get
            {
                return Get("Common_Message_SelectCompany");
            }
        }

        public static string Common_Message_Skip
        {
            get
            {
                return Get("Common_Message_Skip");
            }
        }

        public static string Common_Message_SuccessExportExcell
        {
            get
            {
                return Get("Common_Message_SuccessExportExcell");
            }
        }

        public static string Common_Message_Warning
        {
            get
            {
                return Get("Common_Message_Warning");
            }
        }

        /// <summary>
        /// Common_NoData and Common_Message_NoData differ only by the "Message_" segment, yet they
        /// are distinct keys with distinct entries.
        /// </summary>
        public static string Common_NoData
        {
            get
            {
                return Get("Common_NoData");
            }
        }

        /// <summary>
        /// Creating and editing a transport order use two title entries, this one and its _Edit
        /// variant; choosing between them is left to the caller.
        /// </summary>
        public static string CreateNewTransportOrder_Title
        {
            get
            {
                return Get("CreateNewTransportOrder_Title");
            }
        }

        public static string CreateNewTransportOrder_Title_Edit
        {
            get
            {
                return Get("CreateNewTransportOrder_Title_Edit");
            }
        }

        public static string DetailsReport_Table_Serial
        {
            get
            {
                return Get("DetailsReport_Table_Serial");
            }
        }

        /// <summary>
        /// No favourites limit is known here. If Favorites_Label_Limit or Favorites_Message_Limit
        /// should show a number, it must be in the entry's text or be added by the caller.
        /// </summary>
        public static string Favorites_Label_Limit
        {
            get
            {
                return Get("Favorites_Label_Limit");
            }
        }

        public static string Favorites_Label_TilePage
        {
            get
            {
                return Get("Favorites_Label_TilePage");
            }
        }

        public static string Favorites_Message_Limit
        {
            get
            {
                return Get("Favorites_Message_Limit");
            }
        }

        public static string FuelsSummariesReport_Label_TitlePageDetail
        {
            get
            {
                return Get("FuelsSummariesReport_Label_TitlePageDetail");
            }
        }

        public static string HideVehicle_Label_HideAllFeature
        {
            get
            {
                return Get("HideVehicle_Label_HideAllFeature");
            }
        }

        public static string HideVehicle_Label_HideOnline
        {
            get
            {
                return Get("HideVehicle_Label_HideOnline");
            }
        }

        public static string HideVehicle_Label_Show
        {
            get
            {
                return Get("HideVehicle_Label_Show");
            }
        }

        public static string HideVehicle_Message_VehicleHiddenOnline
        {
            get
            {
                return Get("HideVehicle_Message_VehicleHiddenOnline");
            }
        }

        public static string InsuranceInfor_Message_Select_Vehicle
        {
            get
            {
                return Get("InsuranceInfor_Message_Select_Vehicle");
            }
        }

        /// <summary>
        /// ListVehicle_Label_SortBy names the choice, and ByTime, ByVehiclePlate and Default name
        /// its options, each its own entry.
        /// </summary>
        public static string ListVehicle_Label_ByTime
        {
            get
            {
                return Get("ListVehicle_Label_ByTime");
            }
        }

        public static string ListVehicle_Label_ByVehiclePlate
        {
            get
            {
                return Get("ListVehicle_Label_ByVehiclePlate");
            }
        }

        public static string ListVehicle_Label_Default
        {
            get
            {
                return Get("ListVehicle_Label_Default");
            }
        }

        public static string ListVehicle_Label_SortBy
        {
            get
            {
                return Get("ListVehicle_Label_SortBy");
            }
        }

        /// <summary>
        /// The duplicate-IMEI label and the duplicate-IMEI popup are two entries, so the short
        /// label and the longer popup text are translated separately.
        /// </summary>
        public static string ListVehicle_Label_Vehicle_DuplicateIMEI
        {
            get
            {
                return Get("ListVehicle_Label_Vehicle_DuplicateIMEI");
            }
        }

        public static string ListVehicle_Label_Vehicle_Expiration_Date
        {
            get
            {
                return Get("ListVehicle_Label_Vehicle_Expiration_Date");
            }
        }

        public static string ListVehicle_Label_Vehicle_Stop_Date
        {
            get
            {
                return Get("ListVehicle_Label_Vehicle_Stop_Date");
            }
        }

        public static string ListVehicle_Popup_Vehicle_DuplicateIMEI
        {
            get
            {
                return Get("ListVehicle_Popup_Vehicle_DuplicateIMEI");
            }
        }

        public static string MonitorVideoList_CloseChannel
        {
            get
            {
                return Get("MonitorVideoList_CloseChannel");
            }
        }

        public static string No_Vehicle_Group
        {
            get
            {
                return Get("No_Vehicle_Group");
            }
        }

        public static string Notification_Label_DeleteAllNoticeAction
        {
            get
            {
                return Get("Notification_Label_DeleteAllNoticeAction");
            }
        }

        public static string Notification_Label_DeleteNotice
        {
            get
            {
                return Get("Notification_Label_DeleteNotice");
            }
        }

        public static string Notification_Label_TilePage
        {
            get
            {
                return Get("Notification_Label_TilePage");
            }
        }

        /// <summary>
        /// The trailing "2" is part of the key; an entry named without it would not be found, and
        /// the literal would be shown instead.
        /// </summary>
        public static string Online_Label_SeachVehicle2
        {
            get
            {
                return Get("Online_Label_SeachVehicle2");
            }
        }

        public static string Online_Message_CarStopService
        {
            get
            {
                return Get("Online_Message_CarStopService");
            }
        }

        /// <summary>
        /// The temperature chart's invalid-date and date-limit messages receive no dates or limits
        /// from this class; any range must be written into the entry.
        /// </summary>
        public static string ReportTemperature_Chart_Message_Date_Invalid
        {
            get
            {
                return Get("ReportTemperature_Chart_Message_Date_Invalid");
            }
        }

        public static string ReportTemperature_Chart_Message_Date_Limit
        {
            get
            {
                return Get("ReportTemperature_Chart_Message_Date_Limit");
            }
        }

        public static string ReportTemperature_Chart_Title_TitlePageDetail
        {
            get
            {
                return Get("ReportTemperature_Chart_Title_TitlePageDetail");
            }
        }

        public static string Route_Label_EndDateLimit
        {
            get
            {
                return Get("Route_Label_EndDateLimit");
            }
        }

        public static string Route_Label_TilePage
        {
            get
            {
                return Get("Route_Label_TilePage");
            }
        }

        public static string Route_Label_StartDateMustSmallerThanEndDate
        {
            get
            {
                return Get("Route_Label_StartDateMustSmallerThanEndDate");
            }
        }

        /// <summary>
        /// SOS_Title_Confirm_Send_SOS and SOS_Message_Confirm_Send_SOS are title and body of one
        /// confirmation but two entries; the success and failure messages below share no text with
        /// them.
        /// </summary>
        public static string SOS_Message_Confirm_Send_SOS
        {
            get
            {
                return Get("SOS_Message_Confirm_Send_SOS");
            }
        }

        public static string SOS_Message_Select_Vehicle
        {
            get
            {
                return Get("SOS_Message_Select_Vehicle");
            }
        }

        public static string SOS_Message_Send_SOS_Failed
        {
            get
            {
                return Get("SOS_Message_Send_SOS_Failed");
            }
        }

        public static string SOS_Message_Send_SOS_Success
        {
            get
            {
                return Get("SOS_Message_Send_SOS_Success");
            }
        }

        public static string SOS_Title_Confirm_Send_SOS
        {
            get
            {
                return Get("SOS_Title_Confirm_Send_SOS");
            }
        }

        /// <summary>
        /// These keys are upper case. ResourceManager compares names case-sensitively unless its
        /// IgnoreCase is set, which nothing here does, so the table entries must be upper case too;
        /// a mixed-case entry would miss and the upper-case key would be shown.
        /// </summary>
        public static string SWIPECARD_LABEL_DRIVERNAME_TITLE
        {
            get
            {
                return Get("SWIPECARD_LABEL_DRIVERNAME_TITLE");
            }
        }

        public static string SWIPECARD_MESSAGE_BADREQUEST
        {
            get
            {
                return Get("SWIPECARD_MESSAGE_BADREQUEST");
            }
        }

        public static string SWIPECARD_MESSAGE_DEVICENOTONLINE
        {
            get
            {
                return Get("SWIPECARD_MESSAGE_DEVICENOTONLINE");
            }
        }

        public static string SWIPECARD_MESSAGE_DRIVER
        {
            get
            {
                return Get("SWIPECARD_MESSAGE_DRIVER");
            }
        }

        public static string SWIPECARD_MESSAGE_DRIVERNAME_ACCENTED
        {
            get
            {
                return Get("SWIPECARD_MESSAGE_DRIVERNAME_ACCENTED");
            }
        }

        public static string SWIPECARD_MESSAGE_DRIVERNAME_DANGEROUSCHARS
        {
            get
            {
                return Get("SWIPECARD_MESSAGE_DRIVERNAME_DANGEROUSCHARS");
            }
        }

        public static string SWIPECARD_MESSAGE_DRIVERNAME_REQUIRED
        {
            get
            {
                return Get("SWIPECARD_MESSAGE_DRIVERNAME_REQUIRED");
            }
        }

        public static string SWIPECARD_MESSAGE_LICENSENUMBER_ACCENTED
        {
            get
            {
                return Get("SWIPECARD_MESSAGE_LICENSENUMBER_ACCENTED");
            }
        }

        public static string SWIPECARD_MESSAGE_LICENSENUMBER_DANGEROUSCHARS
        {
            get
            {
                return Get("SWIPECARD_MESSAGE_LICENSENUMBER_DANGEROUSCHARS");
            }
        }

        public static string SWIPECARD_MESSAGE_LICENSENUMBER_NUMBERORLETTER
        {
            get
            {
                return Get("SWIPECARD_MESSAGE_LICENSENUMBER_NUMBERORLETTER");
            }
        }

        public static string SWIPECARD_MESSAGE_LICENSENUMBER_REQUIRED
        {
            get
            {
                return Get("SWIPECARD_MESSAGE_LICENSENUMBER_REQUIRED");
            }
        }

        public static string SWIPECARD_MESSAGE_SUCCESS
        {
            get
            {
                return Get("SWIPECARD_MESSAGE_SUCCESS");
            }
        }

        public static string SWIPECARD_MESSAGE_UNKNOWNERROR
        {
            get
            {
                return Get("SWIPECARD_MESSAGE_UNKNOWNERROR");
            }
        }

        public static string SWIPECARD_MESSAGE_VEHICLE
        {
            get
            {
                return Get("SWIPECARD_MESSAGE_VEHICLE");
            }
        }

        public static string SWIPECARD_MESSAGE_WRONGKEY
        {
            get
            {
                return Get("SWIPECARD_MESSAGE_WRONGKEY");
            }
        }

        public static string Settings_Label_EnableShowCluster
        {
            get
            {
                return Get("Settings_Label_EnableShowCluster");
            }
        }

        public static string Settings_Label_SettingLanguage
        {
            get
            {
                return Get("Settings_Label_SettingLanguage");
            }
        }

        /// <summary>
        /// The two vehicle-count labels come back without any count, since this class takes no
        /// numbers; a count shown beside them comes from the caller.
        /// </summary>
        public static string SupportClient_Label_CountUnAssignVehicle
        {
            get
            {
                return Get("SupportClient_Label_CountUnAssignVehicle");
            }
        }

        public static string SupportClient_Label_CountVehicle
        {
            get
            {
                return Get("SupportClient_Label_CountVehicle");
            }
        }

        public static string SupportClient_Message_AssignVehicleGroup
        {
            get
            {
                return Get("SupportClient_Message_AssignVehicleGroup");
            }
        }

        public static string SupportClient_Message_AssignVehicleGroupFail
        {
            get
            {
                return Get("SupportClient_Message_AssignVehicleGroupFail");
            }
        }

        public static string SupportClient_Message_AssignVehicleGroupSuccess
        {
            get
            {
                return Get("SupportClient_Message_AssignVehicleGroupSuccess");
            }
        }

        public static string SupportClient_Message_CreateGroupFail
        {
            get
            {
                return Get("SupportClient_Message_CreateGroupFail");
            }
        }

        public static string SupportClient_Message_CreateGroupSuccess
        {
            get
            {
                return Get("SupportClient_Message_CreateGroupSuccess");
            }
        }

        public static string SupportClient_Message_DeleteVehicleGroup
        {
            get
            {
                return Get("SupportClient_Message_DeleteVehicleGroup");
            }
        }

        public static string SupportClient_Message_DeleteVehicleGroupFail
        {
            get
            {
                return Get("SupportClient_Message_DeleteVehicleGroupFail");
            }
        }

        public static string SupportClient_Message_DeleteVehicleGroupSuccess
        {
            get
            {
                return Get("SupportClient_Message_DeleteVehicleGroupSuccess");
            }
        }

        public static string SupportClient_Message_MissingUserNameVehiceGroup
        {
            get
            {
                return Get("SupportClient_Message_MissingUserNameVehiceGroup");
            }
        }

        /// <summary>
        /// The parent-group loop, duplicate name, name length and missing name are only messages
        /// here; none of those conditions is tested in this class.
        /// </summary>
        public static string SupportClient_Message_ParentGroupIDLoopError
        {
            get
            {
                return Get("SupportClient_Message_ParentGroupIDLoopError");
            }
        }

        public static string SupportClient_Message_SelectGroup
        {
            get
            {
                return Get("SupportClient_Message_SelectGroup");
            }
        }

        public static string SupportClient_Message_UnAssignVehicleGroupFail
        {
            get
            {
                return Get("SupportClient_Message_UnAssignVehicleGroupFail");
            }
        }

        public static string SupportClient_Message_UnAssignVehicleGroupSuccess
        {
            get
            {
                return Get("SupportClient_Message_UnAssignVehicleGroupSuccess");
            }
        }

        public static string SupportClient_Message_UnassignVehicleGroup
        {
            get
            {
                return Get("SupportClient_Message_UnassignVehicleGroup");
            }
        }

        public static string SupportClient_Message_VehicleGroupNameDuplicate
        {
            get
            {
                return Get("SupportClient_Message_VehicleGroupNameDuplicate");
            }
        }

        public static string SupportClient_Message_VehicleGroupNameLimit
        {
            get
            {
                return Get("SupportClient_Message_VehicleGroupNameLimit");
            }
        }

        public static string SupportClient_Message_VehicleGroupNameMissing
        {
            get
            {
                return Get("SupportClient_Message_VehicleGroupNameMissing");
            }
        }

        public static string SupportClient_Notification_Body_ConfirmPhoneNumber
        {
            get
            {
                return Get("SupportClient_Notification_Body_ConfirmPhoneNumber");
            }
        }

        public static string SupportClient_Notification_Header_ConfirmPhoneNumber
        {
            get
            {
                return Get("SupportClient_Notification_Header_ConfirmPhoneNumber");
            }
        }

        public static string SupportClient_Text_No
        {
            get
            {
                return Get("SupportClient_Text_No");
            }
        }

        public static string SupportClient_Text_Yes
        {
            get
            {
                return Get("SupportClient_Text_Yes");
            }
        }

        /// <summary>
        /// Adding and editing a group have separate title entries, as do the select-group,
        /// remove-group, parent-group, user and vehicle selection titles below.
        /// </summary>
        public static string SupportClient_Title_AddGroup
        {
            get
            {
                return Get("SupportClient_Title_AddGroup");
            }
        }

        public static string SupportClient_Title_EditGroup
        {
            get
            {
                return Get("SupportClient_Title_EditGroup");
            }
        }

        public static string SupportClient_Title_Group_SelectGroup
        {
            get
            {
                return Get("SupportClient_Title_Group_SelectGroup");
            }
        }

        public static string SupportClient_Title_Group_SelectGroupRemove
        {
            get
            {
                return Get("SupportClient_Title_Group_SelectGroupRemove");
            }
        }

        public static string SupportClient_Title_Group_SelectParentGroup
        {
            get
            {
                return Get("SupportClient_Title_Group_SelectParentGroup");
            }
        }

        public static string SupportClient_Title_Group_SelectUser
        {
            get
            {
                return Get("SupportClient_Title_Group_SelectUser");
            }
        }

        public static string SupportClient_Title_Group_SelectVehicle
        {
            get
            {
                return Get("SupportClient_Title_Group_SelectVehicle");
            }
        }

        public static string SupportClient_Title_SelectVehicle
        {
            get
            {
                return Get("SupportClient_Title_SelectVehicle");
            }
        }

        /// <summary>
        /// The action sheet uses four entries: its title and the pick-PDF, pick-picture and
        /// take-picture buttons. An entry missing from every table shows its key on that button.
        /// </summary>
        public static string TransportOrderLeave_ActionSheetButton_PickPDF
        {
            get
            {
                return Get("TransportOrderLeave_ActionSheetButton_PickPDF");
            }
        }

        public static string TransportOrderLeave_ActionSheetButton_PickPicture
        {
            get
            {
                return Get("TransportOrderLeave_ActionSheetButton_PickPicture");
            }
        }

        public static string TransportOrderLeave_ActionSheetButton_TakePicture
        {
            get
            {
                return Get("TransportOrderLeave_ActionSheetButton_TakePicture");
            }
        }

        public static string TransportOrderLeave_ActionSheet_Title
        {
            get
            {
                return Get("TransportOrderLeave_ActionSheet_Title");
            }
        }

        public static string TransportOrderLeave_DialogTitle_ConfirmDelete
        {
            get
            {
                return Get("TransportOrderLeave_DialogTitle_ConfirmDelete");
            }
        }

        public static string TransportOrderLeave_Dialog_ConfirmDelete
        {
            get
            {
                return Get("TransportOrderLeave_Dialog_ConfirmDelete");
            }
        }

        /// <summary>
        /// TransportOrderLising_Ticket_Number and its _Replace variant are separate entries, as are
        /// the plain and _Replace validator messages below.
        /// </summary>
        public static string TransportOrderLising_Ticket_Number
        {
            get
            {
                return Get("TransportOrderLising_Ticket_Number");
            }
        }

        public static string TransportOrderLising_Ticket_Number_Replace
        {
            get
            {
                return Get("TransportOrderLising_Ticket_Number_Replace");
            }
        }

        public static string TransportOrderLising_Title_Combobox_Driver
        {
            get
            {
                return Get("TransportOrderLising_Title_Combobox_Driver");
            }
        }

        public static string TransportOrderLising_Title_Combobox_Driver_Validator
        {
            get
            {
                return Get("TransportOrderLising_Title_Combobox_Driver_Validator");
            }
        }

        public static string TransportOrderLising_Title_Combobox_FromAddress
        {
            get
            {
                return Get("TransportOrderLising_Title_Combobox_FromAddress");
            }
        }

        /// <summary>
        /// Four order-symbol validator messages exist: with and without "Replace", each with and
        /// without "Required". Every combination is its own key and needs its own entry.
        /// </summary>
        public static string TransportOrderLising_Title_Combobox_OrderSymbol_Replace_Required_Validator
        {
            get
            {
                return Get("TransportOrderLising_Title_Combobox_OrderSymbol_Replace_Required_Validator");
            }
        }

        public static string TransportOrderLising_Title_Combobox_OrderSymbol_Replace_Validator
        {
            get
            {
                return Get("TransportOrderLising_Title_Combobox_OrderSymbol_Replace_Validator");
            }
        }

        public static string TransportOrderLising_Title_Combobox_OrderSymbol_Required_Validator
        {
            get
            {
                return Get("TransportOrderLising_Title_Combobox_OrderSymbol_Required_Validator");
            }
        }

        public static string TransportOrderLising_Title_Combobox_OrderSymbol_Validator
        {
            get
            {
                return Get("TransportOrderLising_Title_Combobox_OrderSymbol_Validator");
            }
        }

        public static string TransportOrderLising_Title_Combobox_OrderType
        {
            get
            {
                return Get("TransportOrderLising_Title_Combobox_OrderType");
            }
        }

        public static string TransportOrderLising_Title_Combobox_Route
        {
            get
            {
                return Get("TransportOrderLising_Title_Combobox_Route");
            }
        }

        public static string TransportOrderLising_Title_Combobox_Route_Validator
        {
            get
            {
                return Get("TransportOrderLising_Title_Combobox_Route_Validator");
            }
        }

        public static string TransportOrderLising_Title_Combobox_Staff
        {
            get
            {
                return Get("TransportOrderLising_Title_Combobox_Staff");
            }
        }

        public static string TransportOrderLising_Title_Combobox_Time_Validator
        {
            get
            {
                return Get("TransportOrderLising_Title_Combobox_Time_Validator");
            }
        }

        public static string TransportOrderLising_Title_Combobox_ToAddress
        {
            get
            {
                return Get("TransportOrderLising_Title_Combobox_ToAddress");
            }
        }

        public static string TransportOrderLising_Title_Combobox_Vehicle
        {
            get
            {
                return Get("TransportOrderLising_Title_Combobox_Vehicle");
            }
        }

        public static string TransportOrderLising_Title_Combobox_Vehicle_Replace_Validator
        {
            get
            {
                return Get("TransportOrderLising_Title_Combobox_Vehicle_Replace_Validator");
            }
        }

        public static string TransportOrderLising_Title_Combobox_Vehicle_Validator
        {
            get
            {
                return Get("TransportOrderLising_Title_Combobox_Vehicle_Validator");
            }
        }

        /// <summary>
        /// The title and body of the geolocation prompt are two entries; location permission itself
        /// is not checked here.
        /// </summary>
        public static string TransportOrder_CommonMessageTitle_EnableGeolocation
        {
            get
            {
                return Get("TransportOrder_CommonMessageTitle_EnableGeolocation");
            }
        }

        public static string TransportOrder_CommonMessage_EnableGeolocation
        {
            get
            {
                return Get("TransportOrder_CommonMessage_EnableGeolocation");
            }
        }

        public static string TransportOrder_Message_CreatedNew
        {
            get
            {
                return Get("TransportOrder_Message_CreatedNew");
            }
        }

        public static string TransportOrder_Message_NeedPhoto
        {
            get
            {
                return Get("TransportOrder_Message_NeedPhoto");
            }
        }

        public static string TransportOrder_Message_NumberOfPassengerInvalid
        {
            get
            {
                return Get("TransportOrder_Message_NumberOfPassengerInvalid");
            }
        }

        public static string TransportOrder_Message_Updated
        {
            get
            {
                return Get("TransportOrder_Message_Updated");
            }
        }

        public static string TransportOrder_NotPermission
        {
            get
            {
                return Get("TransportOrder_NotPermission");
            }
        }

        /// <summary>
        /// A table entry without a property here is still reachable through Get or GetOrDefault by
        /// its key, so a property is needed only for callers that read through one.
        /// </summary>
        public static string TransportOrder_ReplaceOrderHistory_Title
        {
            get
            {
                return Get("TransportOrder_ReplaceOrderHistory_Title");
            }
        }
    }
}
