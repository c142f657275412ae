// Stand-in for the vendor platform's AddItemPreserveDirectoriesTaskAction: adds a file below the
// project's folder (or a folder of the project) at its place there; the file may depend upon
// another file of its folder (its project file item says so), as the project view nests it.
using System.IO;
using System.Linq;
using System.Xml.Linq;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Transaction;
using JetBrains.Util;

namespace JetBrains.DocumentManagers.Transactions.ProjectHostActions.Modifications
{
  public sealed class AddItemPreserveDirectoriesTaskAction : AddItemTaskAction
  {
    public AddItemPreserveDirectoriesTaskAction(Lifetime lifetime, IProjectModelTransactionCookie cookie, IProject project, VirtualFileSystemPath location)
      : base(lifetime, cookie, project, location) { }

    public AddItemPreserveDirectoriesTaskAction(Lifetime lifetime, IProjectModelTransactionCookie cookie, IProjectFolder folder, VirtualFileSystemPath location,
      IProjectItem insertBefore, IProjectItem insertAfter, bool preserveDirectories)
      : base(lifetime, cookie, folder.GetProject(), location) { }

    public AddItemParameters Parameters { get; } = new AddItemParameters();

    public override IProjectItem Execute()
    {
      var item = base.Execute();
      if (Parameters.DependentUpon is { } dependentUpon)
      {
        var file = Project.ProjectFileLocation.FileAccessPath;
        var document = XDocument.Load(file, LoadOptions.PreserveWhitespace);
        var ns = document.Root!.Name.Namespace;
        var include = Path.GetRelativePath(Project.Location.FullPath, Location.FullPath).Replace('/', '\\');
        var existing = document.Root.Descendants().FirstOrDefault(e => (string)e.Attribute("Include") == include || (string)e.Attribute("Update") == include);
        if (existing != null) existing.SetElementValue(ns + "DependentUpon", dependentUpon);
        else document.Root.Add(new XElement(ns + "ItemGroup", new XElement(ns + "None", new XAttribute(Project.IsDotNetCoreProject() ? "Update" : "Include", include),
          new XElement(ns + "DependentUpon", dependentUpon))));
        document.Save(file);
      }
      return item;
    }

    /// <summary>How the file is added.</summary>
    public sealed class AddItemParameters
    {
      /// <summary>The name of the file of the same folder that the added one depends upon, or null.</summary>
      public string DependentUpon { get; private set; }

      public void SetDependentUpon(string name) => DependentUpon = name;
    }
  }
}
