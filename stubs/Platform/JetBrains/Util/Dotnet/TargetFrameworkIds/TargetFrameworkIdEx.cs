// Stand-in for the vendor platform's helpers of target frameworks: how the IDE shows one.
namespace JetBrains.Util.Dotnet.TargetFrameworkIds
{
  public static class TargetFrameworkIdEx
  {
    public static string GetUIPresentation(TargetFrameworkId targetFrameworkId) => targetFrameworkId.GetUIPresentation();
  }
}
