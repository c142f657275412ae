// Stand-in for the vendor platform's RdCalculateProperty of its MSBuild host: a property of a project
// as MSBuild evaluates it, with its value (null where the project does not set it).
namespace JetBrains.Platform.MsBuildHost.Models
{
  public sealed class RdCalculateProperty
  {
    public RdCalculateProperty(string name, string value)
    {
      Name = name;
      Value = value;
    }

    public string Name { get; }
    public string Value { get; }
  }
}
