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
