// Stand-in for the vendor platform's MSBuild project host: it loads a project from its project
// file and edits project files; the edit is written when it ends. Properties are written into the
// project's first property group without a condition.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.Platform.MsBuildHost.ProjectModel;
using JetBrains.ProjectModel.Impl;

namespace JetBrains.ProjectModel.ProjectsHost.MsBuild
{
  [SolutionComponent]
  public class MsBuildProjectHost : IProjectHost
  {
    private readonly ISolution mySolution;

    public MsBuildProjectHost(ISolution solution) { mySolution = solution; }

    public IProject LoadProject(IProjectMark mark) => new ProjectImpl(mySolution, mark);

    public void EditProject(IProjectMark mark, Action<MsBuildProjectModelSession> edit)
    {
      var session = new MsBuildProjectModelSession();
      edit(session);
      session.Save();
    }

    /// <summary>The item of the project file that includes the item's path (relative to the project's folder); an item that the project's SDK includes by itself has no build action of its own and no metadata.</summary>
    public IProjectHostItemDescriptor Describe(IProjectMark projectMark, IProjectItem item)
    {
      var include = System.IO.Path.GetRelativePath(projectMark.Location.Directory.FullPath, item.Location.FullPath).Replace('/', '\\');
      var element = XDocument.Load(projectMark.Location.FileAccessPath).Root!.Descendants()
        .FirstOrDefault(e => (string)e.Attribute("Include") == include);
      var metadata = element?.Elements().ToDictionary(e => e.Name.LocalName, e => e.Value) ?? new Dictionary<string, string>();
      return new ItemDescriptor(element == null ? BuildAction.NONE : BuildAction.GetOrCreate(element.Name.LocalName), new Util.Dotnet.MSBuild.MsBuildItemMetadata(metadata));
    }

    private sealed class ItemDescriptor : IProjectHostItemDescriptor
    {
      public ItemDescriptor(BuildAction buildAction, Util.Dotnet.MSBuild.MsBuildItemMetadata metadata)
      {
        BuildAction = buildAction;
        Metadata = metadata;
      }

      public BuildAction BuildAction { get; }
      public Util.Dotnet.MSBuild.MsBuildItemMetadata Metadata { get; }
    }

    public void SaveProperties(IProjectMark projectMark, List<RdSaveProperty> properties)
    {
      var file = projectMark.Location.FileAccessPath;
      var document = XDocument.Load(file, LoadOptions.PreserveWhitespace);
      var root = document.Root!;
      var ns = root.Name.Namespace;
      var group = root.Elements(ns + "PropertyGroup").FirstOrDefault(g => g.Attribute("Condition") == null);
      if (group == null) root.AddFirst(group = new XElement(ns + "PropertyGroup"));
      foreach (var property in properties)
      {
        var element = group.Element(ns + property.Name);
        if (element == null) group.Add(element = new XElement(ns + property.Name));
        element.Value = property.Value;
      }
      document.Save(file);
    }
  }
}
