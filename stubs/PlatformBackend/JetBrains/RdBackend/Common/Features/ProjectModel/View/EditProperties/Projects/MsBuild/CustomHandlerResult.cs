// Stand-in for the vendor platform's CustomHandlerResult: what an item of a project's properties
// writes instead of a property of its own id: a property and its value (null removes it), and a
// property that goes away with it.
namespace JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Projects.MsBuild
{
  public sealed class CustomHandlerResult
  {
    public CustomHandlerResult(string propertyName, string value, bool isUnevaluated = false)
    {
      PropertyName = propertyName;
      Value = value;
      IsUnevaluated = isUnevaluated;
    }

    public string PropertyName { get; }
    public string Value { get; }
    public bool IsUnevaluated { get; }
    public string PropertyToRemove { get; set; }
  }
}
