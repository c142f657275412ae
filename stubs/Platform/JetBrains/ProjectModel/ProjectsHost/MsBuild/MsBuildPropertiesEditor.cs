// Stand-in for the vendor platform's editor of a project's MSBuild properties in a project model
// transaction: each property set is written into the project file (where it is written already,
// else into its first property group without a condition), and the project is read anew.
using System;
using System.Linq;
using System.Xml.Linq;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;

namespace JetBrains.ProjectModel.ProjectsHost.MsBuild
{
  public sealed class MsBuildPropertiesEditor
  {
    private readonly XDocument myDocument;

    internal MsBuildPropertiesEditor(XDocument document) { myDocument = document; }

    public void SetProperty(string name, string value)
    {
      var root = myDocument.Root!;
      var ns = root.Name.Namespace;
      var existing = root.Elements(ns + "PropertyGroup").SelectMany(g => g.Elements(ns + name)).LastOrDefault();
      if (existing != null)
      {
        existing.Value = value;
        return;
      }
      var group = root.Elements(ns + "PropertyGroup").FirstOrDefault(g => g.Attribute("Condition") == null);
      if (group == null) root.AddFirst(group = new XElement(ns + "PropertyGroup"));
      group.Add(new XElement(ns + name, value));
    }
  }

  public static class MsBuildPropertiesEditorEx
  {
    public static void EditProjectMsBuildProperties(this IProjectModelTransactionCookie cookie, IProject project, Action<MsBuildPropertiesEditor> edit)
    {
      var file = project.ProjectFileLocation.FileAccessPath;
      var document = XDocument.Load(file, LoadOptions.PreserveWhitespace);
      edit(new MsBuildPropertiesEditor(document));
      document.Save(file);
      project.GetSolution().ProjectsHostContainer().GetComponent<ISolutionHost>().ReloadProjectAsync(project.GetProjectMark(), "Properties edited");
    }
  }
}
