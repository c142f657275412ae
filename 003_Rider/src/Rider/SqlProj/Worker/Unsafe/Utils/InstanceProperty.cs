/*
 * Holds an optional compiled getter and setter for an instance property reached by reflection,
 * with callers passing the target object on each call.
 */
using System;

namespace Rider.SqlProj.Worker.Unsafe.Utils;

public class InstanceProperty<T>
{
  private readonly Action<object, T>? mySet;
  private readonly Func<object, T>? myGet;

  public InstanceProperty(Func<object, T>? get, Action<object, T>? set)
  {
    myGet = get;
    mySet = set;
  }

  public T Get(object instance)
  {
    // Null when the property has no get accessor. Calling Get then throws a plain Exception
    // instead of a null reference error.
    if(myGet == null)
      throw new Exception("Attempt to call get method on a property, but it does not exist");
    return myGet(instance);
  }

  public void Set(object instance, T value)
  {
    // The setter is null when the property has no set accessor, so writes fail here.
    if(mySet == null)
      throw new Exception("Attempt to call set method on a property, but it does not exist");
    mySet(instance, value);
  }
}
