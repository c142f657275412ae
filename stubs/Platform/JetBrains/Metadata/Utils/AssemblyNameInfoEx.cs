// Stand-in for the vendor platform's AssemblyNameInfo helpers.
namespace JetBrains.Metadata.Utils
{
  public static class AssemblyNameInfoEx
  {
    public static bool IsNullOrEmpty(this AssemblyNameInfo info) => info == null || info.Name.Length == 0;
  }
}
