// Stand-in for the vendor platform's IInternalProcessesRegistry: the worker processes of the
// product, which are not to be taken for the user's.
namespace JetBrains.Application.ProcessRunner
{
  public interface IInternalProcessesRegistry
  {
  }
}
