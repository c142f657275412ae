/*
 * Looks up localized debugger messages by key in the embedded resource set, using the settable
 * Culture.
 */
using System.Globalization;
using System.Resources;

namespace Mono.Debugging.Resources
{
  /// <summary>The debugger's localized strings, read from Strings.resx.</summary>
  public static class Strings
  {
    private static readonly ResourceManager ourResourceManager = new("Mono.Debugging.Resources.Strings", typeof(Strings).Assembly);

    /// <summary>
    /// When null, the resource manager falls back to the current UI culture.
    /// </summary>
    public static CultureInfo Culture { get; set; }

    public static string SnapshotVariable_NotAvailableMessage => ourResourceManager.GetString(nameof(SnapshotVariable_NotAvailableMessage), Culture);
  }
}
