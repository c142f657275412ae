/*
 * Holds the user's chosen SSDT location as an XML-serialized settings entry and offers an
 * extension to read it from a settings store. SsdtLocation pairs a primary path with secondary
 * paths, but equality and hashing use only the primary path.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Serialization;
using JetBrains.Annotations;
using JetBrains.Application.Settings;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Options;
using JetBrains.Rider.Backend.Resources;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Options
{
  [SettingsKey(typeof(Missing), typeof(Strings),
    nameof(Resources.Strings.SqlProjectsSettingsSettingDescription))]
  public class SqlProjSettings
  {
    /// <summary>
    /// No default value is given, so GetSsdtLocation can return null until a location is stored.
    /// </summary>
    [SettingsEntry(null, typeof(Strings), nameof(Strings.SsdtLocationSetting_Description),
      ValueSerializer = SettingsStoreSerializerType.Xml)]
    public SsdtLocation SsdtLocation;
  }

  public static class SqlProjSettingsEx
  {
    [CanBeNull]
    public static SsdtLocation GetSsdtLocation([NotNull] this IContextBoundSettingsStore settingsStore)
    {
      var key = settingsStore.GetKey<SqlProjSettings>(SettingsOptimization.OptimizeDefault);
      return key.SsdtLocation;
    }
  }
  
  public class SsdtLocation : IEquatable<SsdtLocation>
  {
    [XmlElement(nameof(PrimaryPath))] public string PrimaryPath { get; init; }

    [XmlArrayItem("SecondaryPath")] public List<string> SecondaryPaths { get; init; }

    /// <summary>
    /// Secondary paths are ignored, so two locations with the same primary path are equal. Path
    /// strings are compared ordinally and case-sensitively.
    /// </summary>
    public bool Equals(SsdtLocation other)
    {
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      return PrimaryPath == other.PrimaryPath;
    }

    public override bool Equals(object obj)
    {
      if (obj == null)
        return false;
      if (ReferenceEquals(this, obj))
        return true;
      // Requires the exact same runtime type, so a derived instance never equals a base one.
      if (obj.GetType() != GetType()) return false;
      return Equals((SsdtLocation) obj);
    }

    public override int GetHashCode()
    {
      // Hashes only PrimaryPath, matching what Equals compares.
      return PrimaryPath.GetHashCode();
    }
  }

}
