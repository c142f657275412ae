// Stand-in for the vendor platform's MSBuild project operations: items of a project file read,
// added (each in an item group of its own, with its condition), updated, and removed from a file
// that the project imports by its name (found in the project's folder or above it).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.ProjectModel.ProjectsHost;

namespace JetBrains.Platform.MsBuildHost.ProjectModel
{
  /// <summary>
  /// Edits the XML of project files held by the session, so nothing reaches disk until the
  /// session's Save runs. AddItem appends each item in a new ItemGroup of its own, with a Condition
  /// only when one is given. UpdateItem renames and re-includes items matching the identity's type
  /// and include, and sets their metadata. SaveProperties writes to the first PropertyGroup without
  /// a Condition, creating one at the top if there is none. The RemoveItem that takes a file name
  /// searches upward from the project's folder for that file and does nothing if no folder has it.
  /// </summary>
  public static class MsBuildProjectModelOperations
  {
    public static void AddItem(MsBuildProjectModelSession session, IProjectMark mark, string itemType, string include,
      IEnumerable<RdItemMetadata> metadata, string condition, object before, object after, object options)
    {
      var root = session.GetDocument(mark).Root!;
      var ns = root.Name.Namespace;
      var item = new XElement(ns + itemType, new XAttribute("Include", include), metadata.Select(m => new XElement(ns + m.Name, m.UnevaluatedValue)));
      var group = new XElement(ns + "ItemGroup", item);
      if (condition != null) group.SetAttributeValue("Condition", condition);
      root.Add(group);
    }

    public static void AddItem(MsBuildProjectModelSession session, IProjectMark mark, string itemType, string include, IEnumerable<RdItemMetadata> metadata) =>
      AddItem(session, mark, itemType, include, metadata ?? Enumerable.Empty<RdItemMetadata>(), null, null, null, null);

    public static void UpdateItem(MsBuildProjectModelSession session, IProjectMark mark, RdProjectItemIdentity identity, string itemType,
      string newInclude, IEnumerable<RdItemMetadata> metadata) =>
      UpdateItem(session, mark, identity, itemType, newInclude, metadata ?? Enumerable.Empty<RdItemMetadata>(), null, null);

    /// <summary>Removes the items of the identity from the project file.</summary>
    public static void RemoveItem(MsBuildProjectModelSession session, IProjectMark mark, RdProjectItemIdentity identity) => session.RemoveItem(mark, identity);

    /// <summary>Sets the properties in the project file's first unconditional property group.</summary>
    public static void SaveProperties(MsBuildProjectModelSession session, IProjectMark mark, List<RdSaveProperty> properties)
    {
      var root = session.GetDocument(mark).Root!;
      var ns = root.Name.Namespace;
      var group = root.Elements(ns + "PropertyGroup").FirstOrDefault(g => g.Attribute("Condition") == null);
      if (group == null) root.AddFirst(group = new XElement(ns + "PropertyGroup"));
      foreach (var property in properties)
      {
        var element = group.Element(ns + property.Name);
        if (element == null) group.Add(element = new XElement(ns + property.Name));
        element.Value = property.Value;
      }
    }

    public static void UpdateItem(MsBuildProjectModelSession session, IProjectMark mark, RdProjectItemIdentity identity, string itemType,
      string newInclude, IEnumerable<RdItemMetadata> metadata, object condition, object options)
    {
      foreach (var item in Items(session, mark, identity.ItemType).Where(i => (string)i.Attribute("Include") == identity.Include).ToList())
      {
        item.Name = item.Name.Namespace + itemType;
        item.SetAttributeValue("Include", newInclude);
        foreach (var value in metadata)
        {
          var existing = item.Elements().FirstOrDefault(e => e.Name.LocalName == value.Name);
          if (existing != null) existing.Value = value.UnevaluatedValue;
          else item.Add(new XElement(item.Name.Namespace + value.Name, value.UnevaluatedValue));
        }
      }
    }

    public static IEnumerable<RdProjectItem> GetProjectItems(MsBuildProjectModelSession session, IProjectMark mark, RdGetItemsContext context) =>
      context.ItemTypes.SelectMany(type => Items(session, mark, type)).Select(item => new RdProjectItem(item.Name.LocalName, (string)item.Attribute("Include"),
        context.FillInMetadata ? item.Elements().Select(e => new RdItemMetadata(e.Name.LocalName, e.Value)).ToList() : new List<RdItemMetadata>())).ToList();

    private static IEnumerable<XElement> Items(MsBuildProjectModelSession session, IProjectMark mark, string itemType) =>
      session.GetDocument(mark).Root!.Elements().Where(e => e.Name.LocalName == "ItemGroup").SelectMany(g => g.Elements())
        .Where(e => e.Name.LocalName == itemType && e.Attribute("Include") != null);

    public static void RemoveItem(MsBuildProjectModelSession session, IProjectMark mark, RdProjectItemIdentity identity, bool removeEmptyGroup, string importedFileName)
    {
      var folder = new DirectoryInfo(mark.Location.Parent.FullPath);
      while (folder != null && !File.Exists(Path.Combine(folder.FullName, importedFileName))) folder = folder.Parent;
      if (folder != null) session.RemoveItem(Path.Combine(folder.FullName, importedFileName), identity);
    }
  }
}
