// Stand-in for the vendor platform's IEnvLifecycleRequiredForStartingShell: marks an environment
// component that must be created before the shell starts.
namespace JetBrains.Application.Environment
{
  public interface IEnvLifecycleRequiredForStartingShell
  {
  }
}
