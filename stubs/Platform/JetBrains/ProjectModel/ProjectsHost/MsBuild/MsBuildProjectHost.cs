// Stand-in for the vendor platform's MSBuild project host: it writes properties into a project's
// MSBuild file (into its first property group without a condition).
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using JetBrains.Platform.MsBuildHost.Models;

namespace JetBrains.ProjectModel.ProjectsHost.MsBuild
{
  [SolutionComponent]
  public class MsBuildProjectHost : IProjectHost
  {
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
