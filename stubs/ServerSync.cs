// Plain stand-in for ServerSync: the game's server that would push synced settings to clients is not
// rebuilt here. ConfigSync only keeps the entries and the locking entry that it is given.
using System.Collections.Generic;
using BepInEx.Configuration;

namespace ServerSync
{
    public class ConfigSync
    {
        public readonly string Name;
        public string DisplayName;
        public string CurrentVersion;
        public string MinimumRequiredVersion;
        private readonly List<object> _entries = new();
        private object _lockingEntry;

        public ConfigSync(string name)
        {
            Name = name;
        }

        public SyncedConfigEntry<T> AddConfigEntry<T>(ConfigEntry<T> configEntry)
        {
            SyncedConfigEntry<T> syncedEntry = new(configEntry);
            _entries.Add(syncedEntry);
            return syncedEntry;
        }

        public void AddLockingConfigEntry<T>(ConfigEntry<T> lockingConfig)
        {
            _lockingEntry = lockingConfig;
        }
    }

    public class SyncedConfigEntry<T>
    {
        public readonly ConfigEntry<T> SourceConfig;
        public bool SynchronizedConfig = true;

        public SyncedConfigEntry(ConfigEntry<T> sourceConfig)
        {
            SourceConfig = sourceConfig;
        }
    }
}
