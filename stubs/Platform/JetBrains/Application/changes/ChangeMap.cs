// Stand-in for the vendor platform's ChangeMap: each change with the provider that told of it.
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.Application.changes
{
  public sealed class ChangeMap : IChangeMap
  {
    private readonly List<(object Provider, object Change)> myChanges = new List<(object, object)>();

    public ChangeMap(object provider, object change) { myChanges.Add((provider, change)); }

    public object GetChange(object provider) => myChanges.Where(c => Equals(c.Provider, provider)).Select(c => c.Change).FirstOrDefault();

    public T GetChange<T>(object provider) where T : class => GetChange(provider) as T;

    public IEnumerable<T> GetChanges<T>() where T : class => myChanges.Select(c => c.Change).OfType<T>();
  }
}
