/*
 * Builds the worker's Autofac container from the given RD models, a MainThread registered as
 * IMainThread, and SqlProjWorkerModule. It then calls every resolved IWorkerInitializedListener
 * with those same models. Dispose releases the container and does nothing if Initialize never ran.
 */
#nullable enable

using System;
using System.Collections.Generic;
using Autofac;
using Rider.Sqlproj.Worker.Rd;
using Rider.Sqlproj.Worker.Startup;
using Rider.Sqlproj.Worker.Threading;

namespace Rider.Sqlproj.Worker.DI;

internal class SqlProjWorkerComponentContainer : IDisposable
{
    private IContainer? _container;
    
    public void Initialize(RdModels rdModels)
    {
        var containerBuilder = new ContainerBuilder();
        containerBuilder.RegisterInstance(rdModels);
        containerBuilder.RegisterInstance(new MainThread(rdModels)).As<IMainThread>();
        containerBuilder.RegisterModule<SqlProjWorkerModule>();
        var container = containerBuilder.Build();
        
        // The container is stored before listeners run, so it is still released by Dispose even if
        // a listener throws.
        _container = container;
        NotifyListeners(container, rdModels);
    }

    public void Dispose()
    {
        _container?.Dispose();
    }
    
    private static void NotifyListeners(IContainer container, RdModels rdModels)
    {
        // Resolving an IEnumerable returns all registered listener implementations; with none
        // registered the loop simply runs zero times.
        var workerStartedListeners = container.Resolve<IEnumerable<IWorkerInitializedListener>>();
        foreach (var listener in workerStartedListeners)
        {
            listener.WorkerInitialized(rdModels);
        }
    }
}
