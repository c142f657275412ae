/*
 * Wraps an IList so children can be read, inserted at a position, removed by index or by instance,
 * or cleared, each acting directly on that collection.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace LanraRio.Wpf.XamlReloader.Execution.Accessors.Collections;

internal readonly struct ListChildAccessor : IChildAccessor {
  private readonly IList myCollection;

  public ListChildAccessor(IList collection) {
    myCollection  = collection;
  }

  public IEnumerable<object> Read() {
    foreach (object item in myCollection)
      yield return item;
  }

  public void Clear() {
    myCollection.Clear();
  }

  public void Add(object child) {
    myCollection.Add(child);
  }

  public void Add(object child, int index) {
    // An index at or past the end appends instead of throwing; for example, index 5 on three items
    // adds the child at position 3.
    if (index < myCollection.Count) {
      myCollection.Insert(index, child);
    }
    else {
      myCollection.Add(child);
    }
  }

  public void Remove(int index) {
    myCollection.RemoveAt(index);
  }

  public void RemoveChild(object child) {
    var       childIdx  = myCollection.IndexOf(child);
    if (childIdx < 0)
      throw new InvalidOperationException($"Child {child.GetType().Name} not found in collection");

    myCollection.RemoveAt(childIdx);
  }
}
