/*
 * Finds a dependency property for a XAML attribute name by first working out which type owns it,
 * then asking each matcher in order and returning the first successful match. A dotted name such
 * as "Owner.Prop" has its owner type resolved by short name from the given namespace, while a
 * plain name is looked up on the target type.
 */
using System;
using System.Xml.Linq;
using LanraRio.Wpf.XamlReloader.Utils.Xaml;
using LanraRio.Wpf.XamlReloader.Parsing;

namespace LanraRio.Wpf.XamlReloader.Utils.Wpf.PropertyLookup
{
  internal class DependencyPropertyLookup
  {
    private IDependencyPropertyMatcher[] matchers;

    /// <summary>
    /// Safe and Unsafe both try the registry matcher first and differ only in the second, fallback
    /// matcher.
    /// </summary>
    public static readonly DependencyPropertyLookup Safe = new DependencyPropertyLookup(new RegistryDependencyPropertyMatcher(), new HeuristicShadowAccessorMatcher());
    public static readonly DependencyPropertyLookup Unsafe = new DependencyPropertyLookup(new RegistryDependencyPropertyMatcher(), new ProbingShadowAccessorMatcher());

    public DependencyPropertyLookup(params IDependencyPropertyMatcher[] matchers)
    {
      this.matchers = matchers;
    }

    public DependencyPropertyMatch TryFind(string fullPropertyName, Type targetType, XamlNamespace? attachedNs = null)
    {
      var (type, name) = ResolveTarget(fullPropertyName, targetType, attachedNs);
      // An owner type that cannot be resolved yields no match without consulting any matcher.
      if (type == null)
        return DependencyPropertyMatch.None;
      foreach (var matcher in matchers)
      {
        var match = matcher.TryMatch(name, type);
        if (match.Success)
          return match;
      }
      return DependencyPropertyMatch.None;
    }

    private static (Type? type, string name) ResolveTarget(string fullPropertyName, Type targetType, XamlNamespace? attachedNs)
    {
      var split = fullPropertyName.TrySplitDottedName();
      if (split == null)
        return (targetType, fullPropertyName);

      var (ownerTypeShortName, propertyName) = split.Value;
      // With no attached namespace given, the owner's short name is resolved in
      // WpfNamespaces.WinFx2006.
      var xmlns = attachedNs != null ? (XNamespace)attachedNs.Value.ToString() : WpfNamespaces.WinFx2006;
      return (XamlTypeResolver.TryResolve(ownerTypeShortName, xmlns), propertyName);
    }
  }
}
