using System;
using System.Reflection;
using System.Windows;

namespace LanraRio.Wpf.XamlReloader.Utils.Wpf.PropertyLookup;

/// <summary>
/// Finds a property through its public static accessor member, "Name" + "Property", on the owner
/// type or its base types: the field or property that shadows the registration.
/// </summary>
internal abstract class ShadowAccessorMatcher : IDependencyPropertyMatcher
{
  private const BindingFlags StaticMembers = BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy;

  public DependencyPropertyMatch TryMatch(string propertyName, Type ownerType)
  {
    var memberName = propertyName + "Property";

    if (ownerType.GetField(memberName, StaticMembers) is { } field && typeof(DependencyProperty).IsAssignableFrom(field.FieldType))
      return Match(field, () => field.GetValue(null));

    if (ownerType.GetProperty(memberName, StaticMembers) is { } property && typeof(DependencyProperty).IsAssignableFrom(property.PropertyType))
      return Match(property, () => property.GetValue(null));

    return DependencyPropertyMatch.None;
  }

  protected abstract DependencyPropertyMatch Match(MemberInfo member, Func<object> readValue);
}

/// <summary>
/// Trusts the member's declared type and never reads it, so planning runs no static initializer
/// of the types it only looks at.
/// </summary>
internal class HeuristicShadowAccessorMatcher : ShadowAccessorMatcher
{
  protected override DependencyPropertyMatch Match(MemberInfo member, Func<object> readValue) =>
    new DeclaredDependencyPropertyMatch(member);
}

/// <summary>
/// Reads the member to get the property itself; a null value is no match.
/// </summary>
internal class ProbingShadowAccessorMatcher : ShadowAccessorMatcher
{
  protected override DependencyPropertyMatch Match(MemberInfo member, Func<object> readValue) =>
    readValue() is DependencyProperty property
      ? new ExactDependencyPropertyMatch(property)
      : DependencyPropertyMatch.None;
}
