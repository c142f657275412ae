/*
 * Enumerations passed through the console's model; cmdlets turn their file conflict and dependency
 * version options into the first two with ToRd.
 */
namespace JetBrains.Rider.PMC.PowerShell.Model {
  /// <summary>
  /// Represents how to handle file/other operations conflicts
  /// </summary>
  public enum RdFileConflictAction {
    PromptUser,
    Overwrite,
    OverwriteAll,
    Ignore,
    IgnoreAll,
  }

  public enum RdDependencyBehavior {
    Ignore,
    Lowest,
    HighestPatch,
    HighestMinor,
    Highest,
  }

  public enum RdMessageLevel {
    Info,
    Verbose,
    Debug,
    Warning,
    Error,
  }

  public enum RdPmcMode {
    UI,
    Terminal,
  }
}
