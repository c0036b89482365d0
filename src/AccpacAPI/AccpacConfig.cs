using System;
using System.Globalization;
using System.IO;

using Microsoft.Win32;

namespace LansaTra.AccpacAPI
{
    /// <summary>
    /// The installation's configuration key. Every property reads the registry again, so a change
    /// of installation is seen at once.
    /// </summary>
    public sealed class AccpacConfig
    {
        private const string ConfigKey = @"SOFTWARE\ACCPAC International, Inc.\ACCPAC\Configuration";
        private static readonly AccpacConfig instance = new AccpacConfig();

        private AccpacConfig() { }

        public static AccpacConfig GetInstance()
        {
            return instance;
        }

        public bool IsInstalled
        {
            get
            {
                try
                {
                    using (RegistryKey key = OpenKey())
                        return key != null;
                }
                catch { return false; }
            }
        }

        public bool CanAccessSharedDataDirectory
        {
            get
            {
                string dir = SharedData;
                if (dir.Length == 0 || !Directory.Exists(dir))
                    return false;
                try
                {
                    // Listing the folder proves it can be read.
                    Directory.GetFileSystemEntries(dir);
                    return true;
                }
                catch { return false; }
            }
        }

        /// <summary>
        /// Version 6.4 (2017) and newer keep their orgs in the vault and store databases.
        /// </summary>
        public bool SupportsEnhancedSecurity
        {
            get
            {
                string text = GetValue("Version").Trim();
                Version version;
                if (text.Length > 0 && text.IndexOf('.') < 0)
                    text += ".0";
                return Version.TryParse(text, out version) && version >= new Version(6, 4);
            }
        }

        public string ClientName
        {
            get { return GetValue("ClientName"); }
        }

        /// <summary>
        /// Null when the installation has no vault server.
        /// </summary>
        public AccpacVaultInformation VaultInformation
        {
            get
            {
                string server = GetValue("VaultServer");
                if (server.Length == 0)
                    return null;
                return new AccpacVaultInformation(server, GetValue("VaultDatabase"), GetValue("StoreDatabase"));
            }
        }

        /// <summary>
        /// The shared data folder, "" when not set.
        /// </summary>
        internal string SharedData
        {
            get { return GetValue("SharedData"); }
        }

        // The accounting system is 32-bit: its key is in the 32-bit view on 64-bit Windows.
        private static RegistryKey OpenKey()
        {
            using (RegistryKey hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                return hklm.OpenSubKey(ConfigKey);
        }

        // A value as text; "" when the key or the value is missing or unreadable.
        private static string GetValue(string name)
        {
            try
            {
                using (RegistryKey key = OpenKey())
                {
                    object value = key == null ? null : key.GetValue(name);
                    return value == null ? "" : Convert.ToString(value, CultureInfo.InvariantCulture);
                }
            }
            catch { return ""; }
        }
    }

    public sealed class AccpacVaultInformation
    {
        internal AccpacVaultInformation(string serverName, string vaultDatabaseName, string storeDatabaseName)
        {
            ServerName = serverName;
            VaultDatabaseName = vaultDatabaseName;
            StoreDatabaseName = storeDatabaseName;
        }

        public string ServerName { get; private set; }
        public string VaultDatabaseName { get; private set; }
        public string StoreDatabaseName { get; private set; }
    }
}
