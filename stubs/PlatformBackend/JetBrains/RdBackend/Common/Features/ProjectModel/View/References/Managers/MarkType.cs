// Stand-in for the vendor platform's MarkType: the kinds of the folders of a project's references in
// the IDE's project view.
namespace JetBrains.RdBackend.Common.Features.ProjectModel.View.References.Managers
{
  public enum MarkType
  {
    Assemblies,
    Packages,
    Projects,
    Analyzers
  }
}
