using System;
using System.Linq;
using System.Xml.Linq;
using JetBrains.Annotations;

namespace JetBrains.Rider.Backend.Features.ProjectModel.CustomTools.SettingFiles
{
  /// <summary>
  /// One setting of a .settings file: its name, type and scope, and its value in the default profile.
  /// </summary>
  public sealed class SettingsModel
  {
    private const string DefaultProfile = "(Default)";
    private const string ConnectionStringType = "(Connection string)";
    private const string WebServiceUrlType = "(Web Service URL)";

    public SettingsModel([NotNull] XElement setting)
    {
      var ns = setting.Name.Namespace;
      Name = (string) setting.Attribute("Name") ?? string.Empty;
      Type = (string) setting.Attribute("Type") ?? string.Empty;
      Scope = (string) setting.Attribute("Scope") ?? string.Empty;
      Provider = (string) setting.Attribute("Provider");
      Description = (string) setting.Attribute("Description");
      // A setting that does not say otherwise has its default value written in the code, and does not roam.
      GenerateDefaultValueInCode = !string.Equals((string) setting.Attribute("GenerateDefaultValueInCode"), "false", StringComparison.OrdinalIgnoreCase);
      Roaming = string.Equals((string) setting.Attribute("Roaming"), "true", StringComparison.OrdinalIgnoreCase);
      Value = ProfileValue(setting.Elements(ns + "Value")) ?? string.Empty;
      DesignTimeValue = ProfileValue(setting.Elements(ns + "DesignTimeValue")) ?? string.Empty;
    }

    [NotNull] public string Name { get; }
    [NotNull] public string Type { get; }
    [NotNull] public string Scope { get; }
    [CanBeNull] public string Provider { get; }
    [CanBeNull] public string Description { get; }
    public bool GenerateDefaultValueInCode { get; }
    public bool Roaming { get; }
    [NotNull] public string Value { get; }
    [NotNull] public string DesignTimeValue { get; }

    public bool IsUserScope => string.Equals(Scope, "User", StringComparison.OrdinalIgnoreCase);
    public bool IsApplicationScope => string.Equals(Scope, "Application", StringComparison.OrdinalIgnoreCase);
    public bool IsConnectionString => string.Equals(Type, ConnectionStringType, StringComparison.Ordinal);
    public bool IsWebServiceUrl => string.Equals(Type, WebServiceUrlType, StringComparison.Ordinal);

    // The value of the default profile, else the first one.
    [CanBeNull]
    private static string ProfileValue(System.Collections.Generic.IEnumerable<XElement> values)
    {
      var list = values.ToList();
      return (list.FirstOrDefault(value => (string) value.Attribute("Profile") == DefaultProfile) ?? list.FirstOrDefault())?.Value;
    }
  }
}
