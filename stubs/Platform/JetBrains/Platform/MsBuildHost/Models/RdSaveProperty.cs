// Stand-in for the vendor platform's RdSaveProperty of its MSBuild host: a property to write into a
// project file, with its value.
namespace JetBrains.Platform.MsBuildHost.Models
{
  public sealed class RdSaveProperty
  {
    public RdSaveProperty(string name, string value)
    {
      Name = name;
      Value = value;
    }

    public string Name { get; }
    public string Value { get; }
  }
}
