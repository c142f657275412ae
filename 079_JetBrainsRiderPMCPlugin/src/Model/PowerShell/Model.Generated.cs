/*
 * Protocol enums for handling file conflicts, choosing dependency versions, message levels and the
 * PMC mode. Also declares two initializer contracts that set up the PowerShell module model for a
 * connection.
 */
namespace JetBrains.Rider.PMC.Plugin.Model.PowerShell {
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

namespace JetBrains.Rider.PMC.Plugin.Protocol {
  /// <summary>
  /// Implementations receive the module model with the connection lifetime and scheduler. The
  /// mode-aware variant also receives whether PMC runs as UI or Terminal.
  /// </summary>
  [JetBrains.Application.Parts.DerivedComponentsInstantiationRequirement(JetBrains.Application.Parts.InstantiationRequirement.START_RDPROTOCOL_FSHOST)]
  public interface IPSModelInitializer {
    void SetupModel(JetBrains.Rider.PMC.Plugin.Model.PowerShell.RdPsModuleBackendModel model, JetBrains.Lifetimes.Lifetime connectionLifetime, JetBrains.Collections.Viewable.IScheduler scheduler);
  }

  [JetBrains.Application.Parts.DerivedComponentsInstantiationRequirement(JetBrains.Application.Parts.InstantiationRequirement.START_RDPROTOCOL_FSHOST)]
  public interface IModeAwarePSModelInitializer {
    void SetupModel(JetBrains.Rider.PMC.Plugin.Model.PowerShell.RdPsModuleBackendModel model, JetBrains.Rider.PMC.Plugin.Model.PowerShell.RdPmcMode mode, JetBrains.Lifetimes.Lifetime connectionLifetime, JetBrains.Collections.Viewable.IScheduler scheduler);
  }
}
