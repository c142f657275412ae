// Stand-in for the vendor platform's DTE project: a project of the IDE, seen through the DTE
// automation interface. Its name, file and kind are asked from the IDE over the DTE protocol;
// the rest of the interface is not served here.
using System;
using JetBrains.Rider.Model;

namespace JetBrains.EnvDTE.Client.Impl.ProjectModelImpl
{
  /// <summary>
  /// Wraps one project item of the DTE protocol model: Name, FullName and Kind are each a blocking
  /// call to the model for that item, FileName repeats FullName, and the Name setter and all
  /// remaining members throw NotSupportedException.
  /// </summary>
  public class ProjectImplementation : global::EnvDTE.Project
  {
    private readonly DteImplementation myDte;

    public ProjectImplementation(DteImplementation dte, ProjectItemModel item)
    {
      myDte = dte;
      Item = item;
    }

    public ProjectItemModel Item { get; }

    public string Name
    {
      get => myDte.Model.Project_get_Name.Sync(Item);
      set => throw new NotSupportedException();
    }

    public string FullName => myDte.Model.Project_get_FullName.Sync(Item);
    public string FileName => FullName;
    public string Kind => myDte.Model.Project_get_Kind.Sync(Item);

    public string UniqueName => throw new NotSupportedException();
    public bool IsDirty { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
    public bool Saved { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
    public global::EnvDTE.Projects Collection => throw new NotSupportedException();
    public global::EnvDTE.DTE DTE => throw new NotSupportedException();
    public global::EnvDTE.ProjectItems ProjectItems => throw new NotSupportedException();
    public global::EnvDTE.Properties Properties => throw new NotSupportedException();
    public global::EnvDTE.CodeModel CodeModel => throw new NotSupportedException();
    public global::EnvDTE.ConfigurationManager ConfigurationManager => throw new NotSupportedException();
    public global::EnvDTE.Globals Globals => throw new NotSupportedException();
    public global::EnvDTE.ProjectItem ParentProjectItem => throw new NotSupportedException();
    public object Object => throw new NotSupportedException();
    public object ExtenderNames => throw new NotSupportedException();
    public string ExtenderCATID => throw new NotSupportedException();
    public object get_Extender(string extenderName) => throw new NotSupportedException();
    public void SaveAs(string newFileName) => throw new NotSupportedException();
    public void Save(string fileName = "") => throw new NotSupportedException();
    public void Delete() => throw new NotSupportedException();
  }
}
