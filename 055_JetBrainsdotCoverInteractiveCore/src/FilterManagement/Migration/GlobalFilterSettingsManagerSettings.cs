/*
 * Declares the older settings key whose string entries hold the XML coverage filters, the XML
 * attribute filters and a string of applied default attribute filters, each defaulting to an empty
 * string. The two static expressions point at the two filter XML entries.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;
using JetBrains.Application.Settings;

namespace JetBrains.dotCover.Interactive.Core.FilterManagement.Migration
{
    [Obsolete("Just only for migration. Use FilteringSettings.")]
    [SettingsKey(typeof(Missing), "Global coverage and attribute filters' settings")]
    internal class GlobalFilterSettingsManagerSettings
    {
        [SettingsEntry("", "Coverage filters")]
        public readonly string CoverageFilterXml;

        [SettingsEntry("", "Attribute filters")]
        public readonly string AttributeFilterXml;

        [SettingsEntry("", "Applied default attribute filters")]
        public readonly string AppliedDefaultAttributeFilterString;

        public static Expression<Func<GlobalFilterSettingsManagerSettings, string>> CoverageFilter = key => key.CoverageFilterXml;

        public static Expression<Func<GlobalFilterSettingsManagerSettings, string>> AttributeFilter = key => key.AttributeFilterXml;
    }
}
