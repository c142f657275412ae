using JetBrains.Application.Parts;
using JetBrains.Application.Processes;

namespace JetBrains.AvaloniaExternal.Backend
{
  /// <summary>
  /// The backend adds nothing of its own to an external process's environment: the process gets
  /// the backend's environment as it is.
  /// </summary>
  [ShellComponent(Instantiation.DemandAnyThreadSafe)]
  public class ExternalProcessEnvironmentMutator : IExternalProcessEnvironmentMutator
  {
    public EnvironmentVariableMutator Build(string processName) => EnvironmentVariableMutator.Sequence();
  }
}
