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

    public static string FullMarketingVersionString =>
      Assembly.GetEntryAssembly()?.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion ?? "0.0";

    public static JetMarketingVersion FullMarketingVersion => new JetMarketingVersion(FullMarketingVersionStringWithoutSpaces);
  }
}
