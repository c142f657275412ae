// Stand-in for the vendor platform's registry of the product's worker processes.
namespace JetBrains.Application.ProcessRunner
{
  [ShellComponent]
  public class InternalProcessesRegistry : IInternalProcessesRegistry
  {
  }
}
