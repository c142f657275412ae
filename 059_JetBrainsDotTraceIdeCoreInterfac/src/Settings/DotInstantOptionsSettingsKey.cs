/*
 * Declares a settings key that names DotInstantSettingsKey as its parent. Each public field holds
 * one stored option, and its SettingsEntry attribute gives the default value and the entry name.
 */
#region

using JetBrains.Application.Settings;

#endregion

namespace JetBrains.DotTrace.Ide.Core.Interface.Settings
{
    [SettingsKey(typeof(DotInstantSettingsKey), "DotInstantOptionsSettingsKey")]
    public class DotInstantOptionsSettingsKey
    {
        [SettingsEntry(true, "AutomaticallyActivateNewSession")]
        public bool AutomaticallyActivateNewSession;

        [SettingsEntry(true, "AutomaticallyLaunchMonitorStartupProject")]
        public bool AutomaticallyLaunchMonitorStartupProject;

        /// <summary>
        /// Defaults to 5 unpinned snapshots.
        /// </summary>
        [SettingsEntry(5, "MaxUnpinnedSnapshotsInStorage")]
        public int MaxUnpinnedSnapshotsInStorage;

        /// <summary>
        /// Size in megabytes, defaulting to 300.
        /// </summary>
        [SettingsEntry(300, "SnapshotRotationSizeInMegabytes")]
        public int SnapshotRotationSizeInMegabytes;
    }
}
