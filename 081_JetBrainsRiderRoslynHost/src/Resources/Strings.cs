/*
 * Looks up the host's localized messages by name from embedded resources, reading them anew on
 * every property access.
 */
using System.Globalization;
using System.Resources;

namespace JetBrains.Rider.Roslyn.Host.Resources
{
  /// <summary>
  /// The analyzer worker's IDE-side strings, read from Strings.resx.
  /// </summary>
  public static class Strings
  {
    /// <summary>
    /// The base name must match the embedded resource's full name, or every lookup throws
    /// MissingManifestResourceException.
    /// </summary>
    private static readonly ResourceManager ourResourceManager = new ResourceManager("JetBrains.Rider.Roslyn.Host.Resources.Strings", typeof(Strings).Assembly);

    /// <summary>
    /// While this is null, lookups use the current UI culture.
    /// </summary>
    public static CultureInfo Culture { get; set; }

    /// <summary>
    /// A name missing from the resources yields null.
    /// </summary>
    private static string Get(string name) => ourResourceManager.GetString(name, Culture);

    public static string RoslynErrorsReporting_Failure => Get(nameof(RoslynErrorsReporting_Failure));
    public static string RoslynErrorsReporting_SourceGeneratorError => Get(nameof(RoslynErrorsReporting_SourceGeneratorError));
    public static string RoslynErrorsReporting_AssemblyLoadingError => Get(nameof(RoslynErrorsReporting_AssemblyLoadingError));
    public static string RoslynErrorsReporting_ProviderInstantiationError => Get(nameof(RoslynErrorsReporting_ProviderInstantiationError));
    public static string RoslynErrorsReporting_Subsystem => Get(nameof(RoslynErrorsReporting_Subsystem));
  }
}
