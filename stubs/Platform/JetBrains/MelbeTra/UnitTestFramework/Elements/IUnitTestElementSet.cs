// Stand-in for the vendor platform's set of the tests of a session or a launch, with their ids as a
// collection that tells of its changes.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using JetBrains.Util.dataStructures.TypedIntrinsics;

namespace JetBrains.MelbeTra.UnitTestFramework.Elements
{
  public interface IUnitTestElementSet : IReadOnlyCollection<IUnitTestElement>
  {
    ObservableCollection<Int32<IUnitTestElement>> Ids { get; }

    /// <summary>Tells of the changes of the ids.</summary>
    event System.Collections.Specialized.NotifyCollectionChangedEventHandler CollectionChanged;
  }
}
