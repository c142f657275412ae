/*
 * Defines the leaf value nodes: BindTo maps an info type to the member a value is stored in,
 * PropertyBindings stays null unless overridden, and subclasses add integer limits or an enum's
 * choices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace JetBrains.Profiler.Configurations
{

  public abstract class ValueNodeBase : LeafNode, IValue
  {
    public abstract Dictionary<Type, string> BindTo { get; }
    public virtual Dictionary<Property, (Type info, string id)> PropertyBindings => null;
  }

  public abstract class IntegerValueNode : ValueNodeBase
  {
    public int MinValue { get; set; } = 0;
    public int MaxValue { get; set; } = int.MaxValue;
    public int Step { get; set; } = 1;
  }

  public abstract class BooleanValueNode : ValueNodeBase { }

  public abstract class EnumValueNode<T> : ValueNodeBase, IEnumValue
  {
    protected abstract IEnumerable<T> Values { get; }
    /// <summary>
    /// Boxes each typed value so callers going through IEnumValue see plain objects.
    /// </summary>
    IEnumerable<object> IEnumValue.Values { get { return Values.Cast<object>(); }}
  }
}
