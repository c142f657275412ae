// Stand-in for the vendor platform's FrameworkIdentifier: the identifiers of the .NET frameworks.
namespace JetBrains.Application.platforms
{
  public static class FrameworkIdentifier
  {
    public const string NetCoreApp = ".NETCoreApp";
  }
}
