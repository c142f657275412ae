// Stand-in for the vendor platform's ChangeManager: the hub through which the shell's models
// (documents, project model) tell of their changes: each change, with the model that made it,
// goes to those that advise Changed (or Changed2, the same signal), and to the registered change
// providers that depend on that model.
using JetBrains.Collections.Viewable;

namespace JetBrains.Application.changes
{
  [ShellComponent]
  public class ChangeManager
  {
    /// <summary>Fires with each change that a provider tells of.</summary>
    public ISignal<ChangeEventArgs> Changed2 { get; } = new Signal<ChangeEventArgs>();

    public ISource<ChangeEventArgs> Changed => Changed2;

    private readonly System.Collections.Generic.List<(object Provider, object DependsOn, JetBrains.Lifetimes.Lifetime Lifetime)> myDependencies = new();

    public void RegisterChangeProvider(JetBrains.Lifetimes.Lifetime lifetime, object provider) { }

    /// <summary>The provider is told of the changes of the one it depends on while the lifetime lasts.</summary>
    public void AddDependency(JetBrains.Lifetimes.Lifetime lifetime, object provider, object dependsOn)
    {
      lock (myDependencies) myDependencies.Add((provider, dependsOn, lifetime));
    }

    public void OnProviderChanged(object changeSource, object change)
    {
      var map = new ChangeMap(changeSource, change);
      Changed2.Fire(new ChangeEventArgs(map));
      System.Collections.Generic.List<IChangeProvider> dependents;
      lock (myDependencies)
        dependents = System.Linq.Enumerable.ToList(System.Linq.Enumerable.OfType<IChangeProvider>(System.Linq.Enumerable.Select(
          System.Linq.Enumerable.Where(myDependencies, x => x.Lifetime.IsAlive && Equals(x.DependsOn, changeSource)), x => x.Provider)));
      foreach (var dependent in dependents) dependent.Execute(map);
    }
  }
}
