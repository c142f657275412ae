// Stand-in for the vendor platform's JetClrImplementation: the kind of .NET runtime.
namespace JetBrains.HabitatDetector
{
  public enum JetClrImplementation
  {
    NetFramework,
    CoreClr,
    Mono
  }
}
