using JetBrains.Lifetimes;

namespace DPA.Core.Assembler
{
  /// <summary>
  /// What a host (the IDE, the backend process) adds to the analysis's scopes: the solution scope,
  /// a processing scope per build configuration and the presentation scope.
  /// </summary>
  public interface IDpaScopeConfigurator
  {
    void SetupSolutionScope(SolutionScope scope, Lifetime lifetime);
    void SetupProcessingScope(ProcessingScope scope, Lifetime lifetime);
    void SetupPresentationScope(PresentationScope scope, Lifetime lifetime);
  }
}
