using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using JetBrains.Annotations;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ProjectModel.CustomTools.SettingFiles
{
  /// <summary>
  /// The model of a .settings file: the class its code is generated as and its settings.
  /// </summary>
  public sealed class SettingsFileModel
  {
    private SettingsFileModel(string generatedClassNamespace, string generatedClassName, IList<SettingsModel> settings)
    {
      GeneratedClassNamespace = generatedClassNamespace;
      GeneratedClassName = generatedClassName;
      Settings = settings;
    }

    /// <summary>The namespace of the generated class; empty where the file names none.</summary>
    [NotNull] public string GeneratedClassNamespace { get; }

    /// <summary>The name of the generated class; empty where the file names none.</summary>
    [NotNull] public string GeneratedClassName { get; }

    [NotNull] public IList<SettingsModel> Settings { get; }

    /// <summary>The model of the file, null where it is missing or is no settings file.</summary>
    [CanBeNull]
    public static SettingsFileModel TryParse([NotNull] FileSystemPath path)
    {
      XElement root;
      try
      {
        root = XDocument.Load(path.FullPath).Root;
      }
      catch (System.Exception e) when (e is XmlException || e is System.IO.IOException || e is System.UnauthorizedAccessException)
      {
        return null;
      }

      if (root == null || root.Name.LocalName != "SettingsFile")
        return null;

      var ns = root.Name.Namespace;
      var settings = root.Element(ns + "Settings")?.Elements(ns + "Setting")
        .Select(setting => new SettingsModel(setting))
        .ToList() ?? new List<SettingsModel>();
      return new SettingsFileModel((string) root.Attribute("GeneratedClassNamespace") ?? string.Empty,
        (string) root.Attribute("GeneratedClassName") ?? string.Empty, settings);
    }
  }
}
