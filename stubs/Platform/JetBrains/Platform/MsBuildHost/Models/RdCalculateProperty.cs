// Stand-in for the vendor platform's RdCalculateProperty of its MSBuild host: a property of a project
// with its value in the active configuration, as MSBuild evaluates it.
namespace JetBrains.Platform.MsBuildHost.Models
{
  public sealed class RdCalculateProperty
  {
    public RdCalculateProperty(string name, RdPropertyValue activeValue)
    {
      Name = name;
      ActiveValue = activeValue;
    }

    public string Name { get; }
    public RdPropertyValue ActiveValue { get; }
  }
}
