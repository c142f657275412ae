// Stand-in for the vendor platform's ProjectDependencyReferenceMark: an item of the project view's
// dependencies that stands for a reference of the project.
namespace JetBrains.RdBackend.Common.Features.ProjectModel.View.References.Impl
{
  public sealed class ProjectDependencyReferenceMark
  {
    public ProjectDependencyReferenceMark(object reference) => Reference = reference;

    public object Reference { get; }
    public override string ToString() => Reference.ToString();
  }
}
