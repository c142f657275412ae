// Stand-in for the vendor platform's reading of the IDE's registry key that has the IDE format Razor
// files itself (off unless the key says so).
namespace JetBrains.RdBackend.Common.Features.Settings.IdeaSettingsInterop
{
  public static class IdeaRegistryRazorEx
  {
    public static bool IsRazorFrontendFormattedEnabled(this IdeaRegistry registry) => registry.GetBoolean("rider.razor.frontend.formatter", false);
  }
}
