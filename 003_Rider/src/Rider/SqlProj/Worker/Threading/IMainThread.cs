/*
 * Lets code check that it runs on the worker's main thread.
 */
namespace Rider.Sqlproj.Worker.Threading;

public interface IMainThread
{
  void AssertMainThread();
}
