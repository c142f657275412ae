// Stand-in for the vendor platform's WebReferencesUtils: which folders of a project hold a WCF web
// reference (a folder of its connected services that records the reference), and which of their
// files are the service's metadata and the record of it.
using System;
using System.IO;
using System.Linq;
using JetBrains.ProjectModel;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.View.WebReferences
{
  public static class WebReferencesUtils
  {
    private static readonly string[] ourMetadataExtensions = { ".wsdl", ".xsd", ".disco", ".svcinfo" };

    /// <summary>A file of the service's metadata (its description, schemas, discovery).</summary>
    public static bool IsWcfMetadataElement(IProjectFile projectFile) =>
      ourMetadataExtensions.Contains(projectFile.Location.ExtensionWithDot, StringComparer.OrdinalIgnoreCase);

    /// <summary>The file that records the reference: where its metadata came from and how its client is generated.</summary>
    public static bool IsWcfMetadataStorageElement(IProjectFile projectFile) => IsMetadataStorage(projectFile.Location.Name);

    private static bool IsMetadataStorage(string fileName) =>
      fileName.Equals("ConnectedService.json", StringComparison.OrdinalIgnoreCase) || fileName.EndsWith(".svcmap", StringComparison.OrdinalIgnoreCase);

    /// <summary>Whether the folder holds a web reference: it has a file that records one.</summary>
    public static bool IsWebReferenceFolder(IProjectFolder folder) =>
      Directory.Exists(folder.Location.FullPath) && Directory.EnumerateFiles(folder.Location.FullPath).Any(file => IsMetadataStorage(Path.GetFileName(file)));
  }
}
