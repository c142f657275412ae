using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using JetBrains.Annotations;
using JetBrains.Application;

namespace JetBrains.Rider.Backend.Features.ProjectModel.Uwp
{
  /// <summary>
  /// The UWP platforms of the Windows 10 SDKs installed on this machine (the folders of
  /// Windows Kits\10\Platforms\UAP, each with its Platform.xml), newest last; a platform's previous
  /// platforms are those of the installed SDKs up to its version, the minimum versions an app for
  /// it may target.
  /// </summary>
  [ShellComponent]
  public class UwpSdkManager
  {
    [NotNull]
    public IReadOnlyList<UwpSdkInfo> GetSdks()
    {
      var programFiles = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
      if (string.IsNullOrEmpty(programFiles))
        return Array.Empty<UwpSdkInfo>();
      var platformsFolder = Path.Combine(programFiles, "Windows Kits", "10", "Platforms", "UAP");
      if (!Directory.Exists(platformsFolder))
        return Array.Empty<UwpSdkInfo>();

      var platforms = Directory.GetDirectories(platformsFolder)
        .Select(ReadPlatform)
        .Where(platform => platform != null)
        .OrderBy(platform => platform.Version)
        .ToList();
      return platforms
        .Select(platform => new UwpSdkInfo(platform, platforms.Where(previous => previous.Version <= platform.Version).ToList()))
        .ToList();
    }

    [CanBeNull]
    private static UwpSdkDescription ReadPlatform([NotNull] string folder)
    {
      var platformXml = Path.Combine(folder, "Platform.xml");
      if (!Version.TryParse(Path.GetFileName(folder), out var version) || !File.Exists(platformXml))
        return null;
      try
      {
        var name = (string) XDocument.Load(platformXml).Root?.Attribute("friendlyName");
        return new UwpSdkDescription(version, name ?? string.Empty);
      }
      catch (System.Xml.XmlException)
      {
        return null;
      }
    }
  }
}
