/*
 * Presents one settable property as a child collection holding zero or one item: reading yields
 * its value when it isn't null, adding sets it, and removing sets it to null.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace LanraRio.Wpf.XamlReloader.Execution.Accessors.Collections;

internal readonly struct PropertyChildAccessor : IChildAccessor {
  private readonly object       myTarget;
  private readonly PropertyInfo myProperty;

  public PropertyChildAccessor(object target, PropertyInfo property) {
    myTarget    = target;
    myProperty  = property;
  }

  public IEnumerable<object> Read() {
    if (myProperty.GetValue(myTarget) is { } child)
      yield return child;
  }

  public void Add(object child) {
    Add(child, 0);
  }

  public void Clear() {
    myProperty.SetValue(myTarget, null);
  }

  /// <summary>
  /// The index is ignored, and any current value is replaced rather than shifted.
  /// </summary>
  public void Add(object child, int index) {
    myProperty.SetValue(myTarget, child);
  }

  public void Remove(int index) {
    Clear();
  }

  public void RemoveChild(object child) {
    // Compares by reference, so only the exact instance currently held passes.
    if (myProperty.GetValue(myTarget) != child)
      throw new InvalidOperationException($"Property {myProperty.Name} does not contain expected child {child.GetType().Name}");

    Clear();
  }
}
