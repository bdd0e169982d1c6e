/*
 * Switches the WPF interface language by loading a language resource dictionary from the Languages
 * folder, merging it into the application resources and setting the current thread's culture to
 * match. The static field remembers the dictionary this helper merged last, so each switch removes
 * that one before adding the new one. The parameterless overload always loads en-US and also tells
 * the support view model the display name of that language. The other overload maps a display name
 * to a culture code through UIHelpers.LanguageOptionsDictionary. GetString then reads strings by
 * numeric id or by string key from whatever dictionary is merged.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using LEDDisplayManagement.ViewModel;

namespace LEDDisplayManagement.Helpers
{
    public static class LanguageHelper
    {
        /// <summary>
        /// Holds the dictionary merged by the last successful switch, so the next switch removes
        /// only that one and leaves the application's other merged dictionaries alone.
        /// </summary>
        private static ResourceDictionary currentLangResDict = null;

        public static bool SetApplicationLanguage()
        {
            bool isResourceValid = false;
            string langName = string.Empty;
            string sourceUri = string.Empty;
            ResourceDictionary langResFile = new ResourceDictionary();

            try
            {
                langName = "en-US";
                sourceUri = string.Format(CultureInfo.InvariantCulture, @"..\Languages\lsm_lang_{0}.xaml", langName);
                // Assigning Source loads the XAML file, so a missing or malformed file throws here
                // and is logged rather than surfacing to the caller.
                langResFile.Source = new Uri(sourceUri, UriKind.RelativeOrAbsolute);
                isResourceValid = true;
            }
            catch (Exception e)
            {
                Logger.Log(e);
                isResourceValid = false;
            }

            if (!isResourceValid)
            {
                try
                {
                    langName = "en-US";
                    sourceUri = string.Format(CultureInfo.InvariantCulture, @"..\Languages\lsm_lang_{0}.xaml", langName);
                    // Reached only if the first load threw; it retries the same file as a relative
                    // URI, and a second failure is not logged.
                    langResFile.Source = new Uri(sourceUri, UriKind.Relative);
                    isResourceValid = true;
                }
                catch (Exception)
                {
                    isResourceValid = false;
                }
            }

            if (isResourceValid)
            {
                try
                {
                    // The old dictionary is removed before the new one is added, so lookups by a
                    // shared key resolve only to strings of the new language.
                    Application.Current.Resources.MergedDictionaries.Remove(currentLangResDict);
                    Application.Current.Resources.MergedDictionaries.Add(langResFile);

                    Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture(langName);
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(langName);
                    currentLangResDict = langResFile;

                    // Reverse lookup from culture code to display key, for example "en-US" to the
                    // key whose value is "en-US"; FirstOrDefault yields null if no entry matches.
                    var languageName = UIHelpers.LanguageOptionsDictionary.Where(x => x.Value == langName).Select(x => x.Key).FirstOrDefault();
                    ApplicationVM.Instance.SupportVM.SetLanguage(languageName);
                }
                catch (Exception)
                {
                    isResourceValid = false;
                }
            }

            return isResourceValid;
        }

        public static bool SetApplicationLanguage(string language)
        {
            bool isResourceValid = false;

            try
            {
                string langName = string.Empty;
                ResourceDictionary langResFile = new ResourceDictionary();
                // If language is not a key, TryGetValue leaves langName null, and a later step in
                // this try throws; the catch logs it and returns false.
                UIHelpers.LanguageOptionsDictionary.TryGetValue(language, out langName);
                string sourceUri = string.Format(CultureInfo.InvariantCulture, @"..\Languages\lsm_lang_{0}.xaml", langName);
                langResFile.Source = new Uri(sourceUri, UriKind.RelativeOrAbsolute);
                // Steps run in order, so an exception after this point leaves any steps already
                // taken in effect.
                Application.Current.Resources.MergedDictionaries.Remove(currentLangResDict);
                Application.Current.Resources.MergedDictionaries.Add(langResFile);

                Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture(langName);
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(langName);
                currentLangResDict = langResFile;
                isResourceValid = true;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                isResourceValid = false;
            }

            return isResourceValid;
        }

        public static string GetString(int stringId)
        {
            string retVal = string.Empty;
            try
            {
                // Keys are the id in invariant decimal form, so 1042 looks up "1042". A missing
                // key gives an empty string, and a non-string value throws on the cast, which is
                // logged and also returns empty.
                retVal = (string)Application.Current.TryFindResource(stringId.ToString(CultureInfo.InvariantCulture)) ?? string.Empty;
            }
            catch (Exception e)
            {
                Logger.Log(e);
            }
            return retVal;
        }

        public static string GetString(string key)
        {
            string retVal = string.Empty;
            try
            {
                retVal = (string)Application.Current.TryFindResource(key) ?? string.Empty;
            }
            catch (Exception e)
            {
                Logger.Log(e);
            }
            return retVal;
        }

        // Keys of the language dictionary, each equal to its own name.
        public const string KEY_DEVICE_INFO_VIEW_DONE_MIGRATING = "KEY_DEVICE_INFO_VIEW_DONE_MIGRATING";
        public const string KEY_DEVICE_INFO_VIEW_ERROR_MSG_MIGRATE_FAILED = "KEY_DEVICE_INFO_VIEW_ERROR_MSG_MIGRATE_FAILED";
        public const string KEY_DEVICE_INFO_VIEW_SAVING_SETTINGS = "KEY_DEVICE_INFO_VIEW_SAVING_SETTINGS";
        public const string KEY_INFORMATION_VIEW_MIGRATE_HSM_DATA = "KEY_INFORMATION_VIEW_MIGRATE_HSM_DATA";
        public const string KEY_PICTURE_VIEW_SYNC_MULTIPLIER_INVALID_WARNING = "KEY_PICTURE_VIEW_SYNC_MULTIPLIER_INVALID_WARNING";

        public static class CommonStringID
        {
            public const string AVOwnedKeyOn = "AVOwnedKeyOn";
            public const string AVOwnedKeyOff = "AVOwnedKeyOff";
        }

        public static class Key
        {
            public const string Progress_Bar_Msg_Set_Input = "Progress_Bar_Msg_Set_Input";
            public const string Progress_Bar_Msg_Set_Pic = "Progress_Bar_Msg_Set_Pic";
            public const string Message_Info_Disable_AutoBrightness = "Message_Info_Disable_AutoBrightness";
            public const string Message_Tizen_Read_Clock_Error = "Message_Tizen_Read_Clock_Error";
        }
    }
}
