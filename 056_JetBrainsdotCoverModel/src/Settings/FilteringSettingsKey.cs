/*
 * Declares the "Filtering" settings group under the dotCover root, with two text entries for
 * excluded assemblies and excluded attributes, both empty by default.
 */
using System;
using System.Linq.Expressions;
using JetBrains.Application.Settings;

namespace JetBrains.dotCover.Model.Settings
{
  [SettingsKey(typeof(DotCoverSettingsKey), "FilteringSettingsKey", KeyNameOverride = "Filtering")]
  public class FilteringSettingsKey
  {
    /// <summary>
    /// FilteringSettings reads and writes this entry through an inline lambda rather than through
    /// the static expression below.
    /// </summary>
    [SettingsEntry("", "ExcludedAssembliesString", EntryNameOverride = "ExcludedAssembliesString")]
    public readonly string ExcludedAssembliesString;

    public static readonly Expression<Func<FilteringSettingsKey, string>> ExcludedAssembliesStringExpression = key => key.ExcludedAssembliesString;

    [SettingsEntry("", "ExcludedAttributesString", EntryNameOverride = "ExcludedAttributesString")]
    public readonly string ExcludedAttributesString;

    public static readonly Expression<Func<FilteringSettingsKey, string>> ExcludedAttributesStringExpression = key => key.ExcludedAttributesString;
  }
}
