using JetBrains.Application.Settings;
using JetBrains.ProjectModel.Settings.Schema;
using JetBrains.Rider.Backend.Resources;

namespace JetBrains.Rider.Backend.Features.SafeCode.Settings;

/// <summary>
/// The settings are keyed under HierarchySettings, so values sit in the hierarchical settings
/// layers.
/// </summary>
[SettingsKey(typeof(HierarchySettings), typeof(Strings), nameof(Strings.SafeCode_Options_Settings_Description))]
public class RiderSafeCodeSettings
{
    /// <summary>
    /// The entries are keyed by licence identifier string, with at most one status per identifier.
    /// </summary>
    [SettingsIndexedEntry(typeof(Strings), nameof(Strings.SafeCode_Options_Settings_LicenseEntriesDescription))]
    public IIndexedEntry<string, SpdxLicenseStatus> SpdxLicenseStatusList;
}
