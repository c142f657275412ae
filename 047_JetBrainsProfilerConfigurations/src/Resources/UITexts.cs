/*
 * Supplies user-interface strings as static properties, and each property's value is always its
 * own identifier, obtained through nameof. Each text therefore reads exactly like its key.
 */
namespace JetBrains.Profiler.Resources
{
  /// <summary>
  /// The profilers' user-interface texts that the configurations and sessions read, each with its
  /// own name as its text.
  /// </summary>
  public static class UITexts
  {
    /// <summary>
    /// For example, ApplicationKind_AttachedProcess returns the string
    /// ApplicationKind_AttachedProcess. Renaming a property changes both the member that callers
    /// use and the text they display.
    /// </summary>
    public static string ApplicationKind_AttachedProcess => nameof(ApplicationKind_AttachedProcess);
    public static string ApplicationKind_IISExpress => nameof(ApplicationKind_IISExpress);
    public static string ApplicationKind_IISServer => nameof(ApplicationKind_IISServer);
    public static string ApplicationKind_Mono => nameof(ApplicationKind_Mono);
    public static string ApplicationKind_NetCore => nameof(ApplicationKind_NetCore);
    public static string ApplicationKind_NetProcess => nameof(ApplicationKind_NetProcess);
    /// <summary>
    /// NoLongerSupported is a key like the others: the property returns only its name and performs
    /// no check of its own.
    /// </summary>
    public static string ApplicationKind_NoLongerSupported => nameof(ApplicationKind_NoLongerSupported);
    public static string ApplicationKind_Standalone => nameof(ApplicationKind_Standalone);
    public static string ApplicationKind_UnitTests => nameof(ApplicationKind_UnitTests);
    public static string ApplicationKind_Unity => nameof(ApplicationKind_Unity);
    public static string ApplicationKind_WCFLibrary => nameof(ApplicationKind_WCFLibrary);
    public static string ApplicationKind_WindowsService => nameof(ApplicationKind_WindowsService);
    public static string ApplicationKind_WindowsStore => nameof(ApplicationKind_WindowsStore);
    /// <summary>
    /// The template names follow the same rule. nameof is fixed at compile time, so each read
    /// returns the same string with no lookup and no culture involved.
    /// </summary>
    public static string Configurations_Templates_ExperimentalSampling => nameof(Configurations_Templates_ExperimentalSampling);
    public static string Configurations_Templates_LineByLine => nameof(Configurations_Templates_LineByLine);
    public static string Configurations_Templates_MemoryFull => nameof(Configurations_Templates_MemoryFull);
    public static string Configurations_Templates_MemorySampled => nameof(Configurations_Templates_MemorySampled);
    public static string Configurations_Templates_Sampling => nameof(Configurations_Templates_Sampling);
    public static string Configurations_Templates_Timeline => nameof(Configurations_Templates_Timeline);
    public static string Configurations_Templates_TimelineMono => nameof(Configurations_Templates_TimelineMono);
    public static string Configurations_Templates_TimelineUnity => nameof(Configurations_Templates_TimelineUnity);
    public static string Configurations_Templates_Tracing => nameof(Configurations_Templates_Tracing);
  }
}
