// Stand-in for the vendor platform's IInternalProcessesRegistry: the worker processes of the
// product, which are not to be taken for the user's.
using JetBrains.Lifetimes;

namespace JetBrains.Application.ProcessRunner
{
  public interface IInternalProcessesRegistry
  {
    /// <summary>Registers the product's process for as long as the lifetime lasts.</summary>
    void RegisterProcess(string userFriendlyName, int pid, bool isDotnetProcess, Lifetime lifetime);
  }
}
