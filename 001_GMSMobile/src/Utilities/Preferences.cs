/*
 * Wraps Xamarin.Essentials storage for the app's sign-in data. Session id, username, individual id
 * and dashboard organisation are encrypted and kept in Preferences, while the password goes to
 * SecureStorage. Each typed getter and setter goes through the private Set and Get pair, so values
 * are encrypted on write and decrypted on read with the same arguments. PasswordGet also moves a
 * password left in Preferences into SecureStorage the first time it is read. The SecureStorage
 * calls are asynchronous but are blocked on, so callers wait for them.
 */
using System.Collections.Generic;
using GMSMobile.Utilities;
using Xamarin.Essentials;

namespace GMSMobile.Utilities
{
    public static class Preferences
    {
        private static void Set(string key, string value)
        {
            // A null encryption result is stored as an empty string, which Get later returns
            // without decrypting.
            Xamarin.Essentials.Preferences.Set(key, Encryption.Encrypt(value, "ENCRYPTION_KEY_PLACEHOLDER", 256, true) ?? "");
        }

        private static string Get(string key)
        {
            string retVal = Xamarin.Essentials.Preferences.Get(key, "");
            // Missing keys read as an empty string, and blank values skip Decrypt and come back
            // unchanged.
            if (!string.IsNullOrWhiteSpace(retVal))
                retVal = Encryption.Decrypt(retVal, "ENCRYPTION_KEY_PLACEHOLDER", 256);
            return retVal;
        }

        public static void CustomSessionIdSet(string customSessionId)
        {
            Set("CustomSessionId", customSessionId);
        }

        public static string CustomSessionIdGet()
        {
            return Get("CustomSessionId");
        }

        public static void UsernameSet(string userName)
        {
            Set("Username", userName);
        }

        public static string UsernameGet()
        {
            return Get("Username");
        }

        public static void PasswordSet(string password)
        {
            // Writing to SecureStorage and then removing any Preferences copy leaves the password
            // in one store only.
            SecureStorage.SetAsync("Password", password ?? "").GetAwaiter().GetResult();
            Xamarin.Essentials.Preferences.Remove("Password");
        }

        public static void DashboardOrganisationSet(string organisationId)
        {
            Set("DashboardOrganisation", organisationId);
        }

        public static string DashboardOrganisationGet()
        {
            return Get("DashboardOrganisation");
        }

        public static string IndividualIdGet()
        {
            return Get("IndividualId");
        }

        public static void IndividualIdSet(string individualId)
        {
            Set("IndividualId", individualId);
        }

        public static string PasswordGet()
        {
            // A value in SecureStorage wins. Otherwise a copy in Preferences is decrypted by Get
            // and moved by PasswordSet, which also deletes the old copy.
            string retVal = SecureStorage.GetAsync("Password").GetAwaiter().GetResult();
            if (retVal != null)
                return retVal;
            retVal = Get("Password");
            if (!string.IsNullOrEmpty(retVal))
                PasswordSet(retVal);
            return retVal;
        }

        public static void Delete(string key)
        {
            // Both stores are cleared because the password lives in SecureStorage and the other
            // values live in Preferences.
            Xamarin.Essentials.Preferences.Remove(key);
            SecureStorage.Remove(key);
        }

        public static bool Exists(string key)
        {
            // True if either store has the key, so Exists("Password") finds a password in
            // SecureStorage as well as an old one in Preferences.
            return Xamarin.Essentials.Preferences.ContainsKey(key)
                || SecureStorage.GetAsync(key).GetAwaiter().GetResult() != null;
        }
    }
}
