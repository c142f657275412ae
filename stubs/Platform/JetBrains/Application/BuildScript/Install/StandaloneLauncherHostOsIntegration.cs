// Stand-in for the vendor build system's StandaloneLauncherHostOsIntegration: how the installed
// product joins the operating system: its name and version, the files and folders it opens, and its
// launchers.
using System.Collections.Generic;
using JetBrains.Util;

namespace JetBrains.Application.BuildScript.Install
{
  public sealed class StandaloneLauncherHostOsIntegration
  {
    public StandaloneLauncherHostOsIntegration(ProductNameAndVersionArtifact product, string marketingVersion, IReadOnlyList<FileAssociationEntry> fileAssociations,
      IReadOnlyList<DirectoryAssociationEntry> directoryAssociations, bool registerInPath, IReadOnlyList<LauncherLocation> launchers)
    {
      Product = product;
      MarketingVersion = marketingVersion;
      FileAssociations = fileAssociations;
      DirectoryAssociations = directoryAssociations;
      RegisterInPath = registerInPath;
      Launchers = launchers;
    }

    public ProductNameAndVersionArtifact Product { get; }
    public string MarketingVersion { get; }
    public IReadOnlyList<FileAssociationEntry> FileAssociations { get; }
    public IReadOnlyList<DirectoryAssociationEntry> DirectoryAssociations { get; }
    public bool RegisterInPath { get; }
    public IReadOnlyList<LauncherLocation> Launchers { get; }

    /// <summary>A launcher of the product in its package, for a runtime.</summary>
    public sealed class LauncherLocation
    {
      public JetMsilableRuntimeId MsilableRuntimeId { get; set; }
      public RelativePath PathRelativeToPackage { get; set; }
    }
  }
}
