// Stand-in for the vendor platform's set of the tests of a session or a launch: the tests that its
// query gives each time it is read; its ids follow them, adding and removing as they change.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JetBrains.Util.dataStructures.TypedIntrinsics;

namespace JetBrains.MelbeTra.UnitTestFramework.Elements
{
  public sealed class UnitTestElementSet : IUnitTestElementSet
  {
    private readonly Func<IEnumerable<IUnitTestElement>> myQuery;
    private readonly ObservableCollection<Int32<IUnitTestElement>> myIds = new ObservableCollection<Int32<IUnitTestElement>>();

    public UnitTestElementSet(Func<IEnumerable<IUnitTestElement>> query) => myQuery = query;

    public ObservableCollection<Int32<IUnitTestElement>> Ids
    {
      get
      {
        Refresh();
        return myIds;
      }
    }

    public event System.Collections.Specialized.NotifyCollectionChangedEventHandler CollectionChanged
    {
      add => myIds.CollectionChanged += value;
      remove => myIds.CollectionChanged -= value;
    }

    public int Count => Refresh().Count;

    /// <summary>Reads the query again and brings the ids in line with it.</summary>
    public IReadOnlyList<IUnitTestElement> Refresh()
    {
      var elements = myQuery().ToList();
      lock (myIds)
      {
        var ids = new HashSet<Int32<IUnitTestElement>>(elements.Select(e => e.Id));
        foreach (var gone in myIds.Where(id => !ids.Contains(id)).ToList()) myIds.Remove(gone);
        var present = new HashSet<Int32<IUnitTestElement>>(myIds);
        foreach (var id in ids.Where(id => !present.Contains(id))) myIds.Add(id);
      }
      return elements;
    }

    public IEnumerator<IUnitTestElement> GetEnumerator() => Refresh().GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
  }
}
