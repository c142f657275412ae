/*
 * Called with the RD models after the worker's container has been built.
 */
using Rider.SqlProj.Worker.Rd;

namespace Rider.SqlProj.Worker.Startup;

internal interface IWorkerInitializedListener
{
  void WorkerInitialized(RdModels rdModels);
}
