/*
 * Determines the program's language and culture and caches both in static fields for the life of
 * the process. MyLanguage reads a registry key, first from the current user and then from the
 * local machine. It prefers the value named by the executable's path, then the key's first value,
 * then the current culture's two-letter code, and lowercases whatever it finds in the registry.
 * When no per-executable value was found, the chosen language is written under the current user.
 * MyCultureInfo builds a culture from that language and falls back to the current culture.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using Microsoft.Win32;

internal class LocaleUtil
{
    public static String REG_KEY_NAME = "Software\\Branetec\\Locales";
    private static CultureInfo myCultureInfo = null;
    private static String myLanguage = null;

    public static CultureInfo MyCultureInfo
    {
        get
        {
            if (myCultureInfo != null)
                return myCultureInfo;
            try
            {
                // If the language name is not a valid culture, GetCultureInfo throws, and the
                // catch falls back to the current culture.
                myCultureInfo = CultureInfo.GetCultureInfo(CultureInfo.GetCultureInfo(MyLanguage).TextInfo.CultureName);
            }
            catch
            {
                myCultureInfo = CultureInfo.CurrentCulture;
            }
            return myCultureInfo;
        }
    }

    public static String MyLanguage
    {
        get
        {
            if (myLanguage != null)
                return myLanguage;

            bool storeLanguage = false;
            try
            {
                // The current user's key is tried first, so a per-user setting wins over the
                // machine-wide one.
                RegistryKey key = Registry.CurrentUser.OpenSubKey(REG_KEY_NAME);
                if (key == null)
                    key = Registry.LocalMachine.OpenSubKey(REG_KEY_NAME);
                if (key != null)
                {
                    myLanguage = key.GetValue(Application.ExecutablePath) as String;
                    if (myLanguage == null)
                    {
                        String[] valueNames = key.GetValueNames();
                        if (valueNames.Length > 0)
                            myLanguage = key.GetValue(valueNames[0]) as String;
                        // Set so that the value taken from the first entry, or the culture default
                        // below, is saved under this executable's path.
                        storeLanguage = true;
                    }
                    if (myLanguage != null)
                        myLanguage = myLanguage.ToLower();
                    key.Close();
                }
            }
            catch
            {
            }

            // Reached when the key or its values are missing, a value is not a string, or a
            // registry read threw.
            if (myLanguage == null)
            {
                storeLanguage = true;
                myLanguage = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
            }

            if (storeLanguage)
            {
                // A failed write is ignored, and the language is still returned.
                try
                {
                    RegistryKey userKey = Registry.CurrentUser.CreateSubKey(REG_KEY_NAME);
                    userKey.SetValue(Application.ExecutablePath, myLanguage);
                    userKey.Close();
                }
                catch
                {
                }
            }
            return myLanguage;
        }
    }
}
