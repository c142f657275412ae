// Stand-in for the vendor platform's GlobalProperty: an MSBuild global property (name and value)
// that a build passes to the projects it builds.
namespace JetBrains.ProjectModel.Features.SolutionBuilders
{
  public sealed class GlobalProperty
  {
    public GlobalProperty(string name, string value)
    {
      Name = name;
      Value = value;
    }

    public string Name { get; }
    public string Value { get; }

    public override string ToString() => Name + "=" + Value;
  }
}
