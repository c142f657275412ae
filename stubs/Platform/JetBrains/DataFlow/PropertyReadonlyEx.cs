// Stand-in for the vendor platform's read-only properties: a property made read-only with a token and
// the properties that follow others into it. The stand-in keeps no precondition on who sets a
// property: setting it with the token and without are the same.
using System;
using JetBrains.Lifetimes;

namespace JetBrains.DataFlow
{
  public static class PropertyReadonlyEx
  {
    public static Property<T> EnsureReadonly<T>(this Property<T> property, StandardPreconditions.ReadonlyToken token) => property;

    public static IProperty<T> EnsureReadonly<T>(this IProperty<T> property, StandardPreconditions.ReadonlyToken token) => property;

    /// <summary>Sets the value; the cookie names the change (a read-only property's token).</summary>
    public static void SetValue<T>(this IProperty<T> property, T value, object cookie) => property.Value = value;

    /// <summary>A property of the function of both properties' values, from when both have one.</summary>
    public static IProperty<TResult> CombineCustom<T1, T2, TResult>(this IProperty<T1> first, IProperty<T2> second, string id, Func<T1, T2, TResult> combine)
    {
      var result = new Property<TResult>(id);
      void Update()
      {
        if (first.HasValue && second.HasValue) result.Value = combine(first.Value, second.Value);
      }
      first.Change.Advise(Lifetime.Eternal, _ => Update());
      second.Change.Advise(Lifetime.Eternal, _ => Update());
      return result;
    }

    /// <summary>Sets the target to the source's value, now and at each change, while the lifetime lasts.</summary>
    public static void FlowIntoReadonly<T>(this IProperty<T> source, Lifetime lifetime, IProperty<T> target, StandardPreconditions.ReadonlyToken token) =>
      source.Change.Advise(lifetime, args => { if (args.HasNew) target.SetValue(args.New, token); });
  }
}
