// Stand-in for the vendor platform's IRoslynFacade: the backend's way to the analyzer worker: its
// services and its protocol model, while a worker runs.
using System;
using System.Threading.Tasks;
using JetBrains.Lifetimes;
using JetBrains.Rider.Roslyn.Model;

namespace JetBrains.Roslyn.Host.Facade
{
  public interface IRoslynFacade
  {
    /// <summary>Calls the action with the worker's service of that kind, where a worker runs.</summary>
    void ScopeFacade<TFacade>(Action<TFacade> action) where TFacade : class;

    /// <summary>The answer of the worker's service of that kind; default where no worker runs.</summary>
    T ScopeFacade<TFacade, T>(Func<TFacade, T> func) where TFacade : class;

    /// <summary>The answer of the worker's model; default where no worker runs.</summary>
    Task<T> ScopeModelAsync<T>(Lifetime lifetime, Func<Lifetime, RoslynWorkerModel, Task<T>> action);

    Task<T> ScopeModelAsync<TState, T>(Lifetime lifetime, TState state, Func<Lifetime, RoslynWorkerModel, TState, Task<T>> action);

    /// <summary>The answer of the worker's analysis model; default where no worker runs.</summary>
    Task<T> ScopeModelAsync<T, TState>(Lifetime lifetime, TState state, Func<Lifetime, JetBrains.Roslyn.Host.Models.RoslynModel, TState, Task<T>> action);
  }
}
