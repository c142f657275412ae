// Stand-in for the vendor platform's RiderCodeCleanupModule: the code cleanup's options that hold the settings of a
// profile's counterparts on the IDE's side, and the marker of a counterpart left at its defaults.
using JetBrains.MelbeTra.Feature.Services.CodeCleanup;

namespace JetBrains.RdBackend.Common.Features.CodeCleanup
{
  public static class RiderCodeCleanupModule
  {
    public const string DEFAULT_PROFILE_MARKER = "DEFAULT_PROFILE_MARKER";
    public static readonly CodeCleanupOptionDescriptor<string> IdeaCodeCleanupOptionsDescriptor = new CodeCleanupOptionDescriptor<string>("IdeaCodeCleanupOptions");
    public static readonly CodeCleanupOptionDescriptor<string> RiderCodeCleanupOptionsDescriptor = new CodeCleanupOptionDescriptor<string>("RiderCodeCleanupOptions");
  }
}
