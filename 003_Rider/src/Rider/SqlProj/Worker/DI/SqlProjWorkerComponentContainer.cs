/*
 * Builds the worker's Autofac container around the given RdModels instance, then resolves every
 * registered IWorkerInitializedListener and calls it with those models. Initialize has to run
 * before NotifyListeners, because NotifyListeners dereferences the container without a null check.
 * Dispose releases the container only if it was built.
 */
using Autofac;
using Rider.SqlProj.Worker.Rd;
using Rider.SqlProj.Worker.Startup;

namespace Rider.SqlProj.Worker.DI;

internal class SqlProjWorkerComponentContainer : IDisposable
{
    private IContainer? myContainer;

    public void Initialize(RdModels rdModels)
    {
        var builder = new ContainerBuilder();
        builder.RegisterInstance(rdModels);

        builder.RegisterModule<SqlProjWorkerModule>();

        myContainer = builder.Build();
        
        // Listeners run only after Build, so any service they resolve is already registered.
        NotifyListeners(rdModels);
    }

    public void Dispose() => myContainer?.Dispose();
    
    private void NotifyListeners(RdModels rdModels)
    {
      foreach (var listener in myContainer!.Resolve<IEnumerable<IWorkerInitializedListener>>())
        listener.WorkerInitialized(rdModels);
    }
}
