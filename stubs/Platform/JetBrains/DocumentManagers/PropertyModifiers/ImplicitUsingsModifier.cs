// Stand-in for the vendor platform's ImplicitUsingsModifier: writes the ImplicitUsings property into the
// first unconditional property group of the project's file.
using System.Linq;
using System.Xml.Linq;
using JetBrains.MelbeTra.Feature.Services.CSharp.GlobalUsings;
using JetBrains.ProjectModel;

namespace JetBrains.DocumentManagers.PropertyModifiers
{
  /// <summary>
  /// Sets the project file's last ImplicitUsings element to enable or disable, else adds one to the
  /// first unconditional PropertyGroup, made when missing.
  /// </summary>
  [SolutionComponent]
  public class ImplicitUsingsModifier : IImplicitUsingsModifier
  {
    public void Modify(ImplicitUsingsKind value, IProject project)
    {
      var file = project.ProjectFileLocation.FileAccessPath;
      var document = XDocument.Load(file, LoadOptions.PreserveWhitespace);
      var root = document.Root!;
      var ns = root.Name.Namespace;
      var text = value == ImplicitUsingsKind.Enable ? "enable" : "disable";
      var existing = root.Elements(ns + "PropertyGroup").SelectMany(group => group.Elements(ns + "ImplicitUsings")).LastOrDefault();
      if (existing != null)
        existing.Value = text;
      else
      {
        var group = root.Elements(ns + "PropertyGroup").FirstOrDefault(g => g.Attribute("Condition") == null);
        if (group == null) root.AddFirst(group = new XElement(ns + "PropertyGroup"));
        group.Add(new XElement(ns + "ImplicitUsings", text));
      }
      document.Save(file);
    }
  }
}
