/*
 * Reads and changes a child collection: clear it, append, insert at an index, and remove by index
 * or by instance.
 */
using System.Collections.Generic;

namespace LanraRio.Wpf.XamlReloader.Execution.Accessors.Collections;

internal interface IChildAccessor
{
  IEnumerable<object?> Read();

  void Clear();

  void Add(object? child);

  void Add(object? child, int index);

  void Remove(int index);

  void RemoveChild(object child);
}
