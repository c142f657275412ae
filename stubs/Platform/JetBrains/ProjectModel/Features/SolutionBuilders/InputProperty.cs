// Stand-in for the vendor platform's InputProperty: a global MSBuild property that a build gets from its request.
namespace JetBrains.ProjectModel.Features.SolutionBuilders
{
  public sealed class InputProperty
  {
    public InputProperty(string key, string value)
    {
      Key = key;
      Value = value;
    }

    public string Key { get; }
    public string Value { get; }
  }
}
