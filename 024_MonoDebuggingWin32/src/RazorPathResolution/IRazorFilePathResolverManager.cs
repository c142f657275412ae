using JetBrains.Annotations;

namespace Mono.Debugging.Win32.RazorPathResolution
{
  /// <summary>
  /// Maps the paths of the code generated from Razor files to the Razor files; the host hands it in.
  /// </summary>
  public interface IRazorFilePathResolverManager
  {
    /// <summary>The Razor file the generated file stands for; null when it stands for none.</summary>
    [CanBeNull] string TryResolveRazorFilePath([NotNull] string generatedFilePath);
  }
}
