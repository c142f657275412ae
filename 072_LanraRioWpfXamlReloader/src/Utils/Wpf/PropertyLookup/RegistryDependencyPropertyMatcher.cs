using System;

namespace LanraRio.Wpf.XamlReloader.Utils.Wpf.PropertyLookup;

/// <summary>
/// Finds a property in WPF's own registry of registered properties, which also knows properties
/// added to the owner with AddOwner and those of its base types.
/// </summary>
internal class RegistryDependencyPropertyMatcher : IDependencyPropertyMatcher
{
  public DependencyPropertyMatch TryMatch(string propertyName, Type ownerType) =>
    DependencyPropertyRegistryAccessor.TryFromName(propertyName, ownerType) is { } property
      ? new ExactDependencyPropertyMatch(property)
      : DependencyPropertyMatch.None;
}
