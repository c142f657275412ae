// Stand-in for the vendor platform's RoslynFacade: the way to the analyzer worker, whose program is
// not here: no worker runs, so no service of it is called and no model answers.
using System;
using System.Threading.Tasks;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Roslyn.Model;

namespace JetBrains.Roslyn.Host.Facade
{
  [SolutionComponent]
  public class RoslynFacade : IRoslynFacade
  {
    public void ScopeFacade<TFacade>(Action<TFacade> action) where TFacade : class
    {
    }

    public T ScopeFacade<TFacade, T>(Func<TFacade, T> func) where TFacade : class => default;

    public Task<T> ScopeModelAsync<T, TState>(Lifetime lifetime, TState state, Func<Lifetime, JetBrains.Roslyn.Host.Models.RoslynModel, TState, Task<T>> action) =>
      Task.FromResult(default(T));

    public Task<T> ScopeModelAsync<T>(Lifetime lifetime, Func<Lifetime, RoslynWorkerModel, Task<T>> action) => Task.FromResult(default(T));

    public Task<T> ScopeModelAsync<TState, T>(Lifetime lifetime, TState state, Func<Lifetime, RoslynWorkerModel, TState, Task<T>> action) =>
      Task.FromResult(default(T));
  }
}
