using JetBrains.Application.Processes;

namespace JetBrains.AvaloniaExternal.Backend
{
  /// <summary>
  /// The changes to the environment of an external process that the IDE's backend starts, by the
  /// process's name.
  /// </summary>
  public interface IExternalProcessEnvironmentMutator
  {
    EnvironmentVariableMutator Build(string processName);
  }
}
