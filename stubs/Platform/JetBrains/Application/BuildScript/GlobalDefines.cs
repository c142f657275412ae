// Stand-in for the vendor platform's GlobalDefines: the product's version as it is shown; here the
// informational version of the program that runs.
using System.Reflection;

namespace JetBrains.Application.BuildScript
{
  public static class GlobalDefines
  {
    public static string FullMarketingVersionStringWithoutSpaces =>
      (Assembly.GetEntryAssembly()?.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion ?? "0.0").Replace(" ", "");

    public static string SemanticVersion => FullMarketingVersionStringWithoutSpaces;

    /// <summary>The product's version in four numbers (missing ones are zeros).</summary>
    public static string Version4
    {
      get
      {
        var numbers = System.Text.RegularExpressions.Regex.Match(FullMarketingVersionStringWithoutSpaces, @"^\d+(\.\d+){0,3}").Value.Split('.');
        return string.Join(".", System.Linq.Enumerable.Concat(numbers, System.Linq.Enumerable.Repeat("0", 4 - numbers.Length)));
      }
    }

    public static string FullMarketingVersionString =>
      Assembly.GetEntryAssembly()?.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion ?? "0.0";

    public static JetMarketingVersion FullMarketingVersion => new JetMarketingVersion(FullMarketingVersionStringWithoutSpaces);
  }
}
