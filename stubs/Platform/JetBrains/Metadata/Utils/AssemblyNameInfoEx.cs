// Stand-in for the vendor platform's AssemblyNameInfo helpers.
namespace JetBrains.Metadata.Utils
{
  public static class AssemblyNameInfoEx
  {
    public static bool IsNullOrEmpty(this AssemblyNameInfo info) => info == null || info.Name.Length == 0;

    /// <summary>Whether the assembly is the .NET Standard facade.</summary>
    public static bool IsNetstandard(this AssemblyNameInfo info) => info != null && string.Equals(info.Name, "netstandard", System.StringComparison.OrdinalIgnoreCase);
  }
}
