// Stand-in for the vendor platform's MsBuildProjectModelSession: an edit of project files, each
// read once and written back when the edit ends; a session of the projects host has the connection
// to MSBuild and lives as long as its lifetime.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.ProjectModel.ProjectsHost;

namespace JetBrains.Platform.MsBuildHost.ProjectModel
{
  public sealed class MsBuildProjectModelSession
  {
    private readonly Dictionary<string, XDocument> myDocuments = new Dictionary<string, XDocument>();

    public MsBuildProjectModelSession() { }

    public MsBuildProjectModelSession(JetBrains.Lifetimes.Lifetime sessionLifetime, MsBuildConnection connection)
    {
      SessionLifetime = sessionLifetime;
      Connection = connection;
    }

    public JetBrains.Lifetimes.Lifetime SessionLifetime { get; }
    public MsBuildConnection Connection { get; }

    public XDocument GetDocument(IProjectMark mark) => GetDocument(mark.Location.FullPath);

    /// <summary>An MSBuild file of the edit (a project file or one that a project imports).</summary>
    public XDocument GetDocument(string path)
    {
      if (!myDocuments.TryGetValue(path, out var document))
        myDocuments[path] = document = XDocument.Load(path, LoadOptions.PreserveWhitespace);
      return document;
    }

    public void AddItem(IProjectMark mark, string itemType, string include, List<RdItemMetadata> metadata, string condition = null) =>
      MsBuildProjectModelOperations.AddItem(this, mark, itemType, include, metadata, condition, null, null, null);

    /// <summary>The items of the project file, as written, with their metadata (attributes and child elements).</summary>
    public IEnumerable<RdProjectItem> GetProjectItems(IProjectMark mark) =>
      Items(mark).Select(item => new RdProjectItem(item.Name.LocalName, (string)item.Attribute("Include"), Metadata(item).ToList())).ToList();

    /// <summary>The items of a type of the project file.</summary>
    public IEnumerable<RdProjectItem> GetProjectItems(IProjectMark mark, string itemType) =>
      GetProjectItems(mark).Where(item => item.ItemType == itemType).ToList();

    /// <summary>Removes the items of the identity (with its metadata value, when it names one).</summary>
    public void RemoveItem(IProjectMark mark, RdProjectItemIdentity identity) => RemoveItem(mark.Location.FullPath, identity);

    public void RemoveItem(string path, RdProjectItemIdentity identity)
    {
      foreach (var item in Items(path).Where(item => item.Name.LocalName == identity.ItemType && (string)item.Attribute("Include") == identity.Include
                 && (identity.MetadataName == null || Metadata(item).Any(m => m.Name == identity.MetadataName && m.UnevaluatedValue == identity.MetadataValue))).ToList())
        item.Remove();
    }

    /// <summary>Writes the project files that the edit read or changed.</summary>
    public void Save()
    {
      foreach (var (path, document) in myDocuments)
        document.Save(path);
    }

    private IEnumerable<XElement> Items(IProjectMark mark) => Items(mark.Location.FullPath);

    private IEnumerable<XElement> Items(string path) =>
      GetDocument(path).Root!.Elements().Where(e => e.Name.LocalName == "ItemGroup").SelectMany(g => g.Elements()).Where(e => e.Attribute("Include") != null);

    private static IEnumerable<RdItemMetadata> Metadata(XElement item) =>
      item.Attributes().Where(a => a.Name.LocalName is not ("Include" or "Condition" or "Update" or "Remove")).Select(a => new RdItemMetadata(a.Name.LocalName, a.Value))
        .Concat(item.Elements().Select(e => new RdItemMetadata(e.Name.LocalName, e.Value)));
  }
}
