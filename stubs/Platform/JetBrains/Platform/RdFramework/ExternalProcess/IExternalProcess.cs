// Stand-in for the vendor platform's IExternalProcess: a worker process that the backend started.
namespace JetBrains.Platform.RdFramework.ExternalProcess
{
  public interface IExternalProcess
  {
  }
}
