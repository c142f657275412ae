using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using LanraRio.Wpf.XamlReloader.Utils;
using LanraRio.Wpf.XamlReloader.Utils.Tree;
using LanraRio.Wpf.XamlReloader.Utils.Xaml;

namespace LanraRio.Wpf.XamlReloader.Matching;

internal record MatchedPair(XElement Source, DependencyObject Live, MatchReason Reason);

/// <summary>
/// Pairs elements from a parsed XAML document with live visual objects using a recursive
/// <c>[Name]</c> / <c>TypeName</c> algorithm.
///
/// Files with no named elements (common in WPF/MVVM apps) fall back to type-name pairing by
/// document order. Runtime-created wrappers without a XAML origin (such as <c>PopupRoot</c>)
/// are transparently skipped so their real template content is still diffed instead of being torn
/// down as an "unmatched new child".
/// </summary>
internal class XamlLiveMatcher
{
  /// <param name="liveRoot"> The visual root to match, this is the live object produced from <c>xamlRoot</c>. </param>
  /// <param name="xamlRoot"> The parsed XML element to match; equivalent to the XAML used to create <c>liveRoot</c>. </param>
  /// <returns> A collection of matched pairs with their mapping. Note that every pair contains non-null Source and Live objects. </returns>
  public IEnumerable<MatchedPair> Match(FrameworkElement liveRoot, XElement xamlRoot)
  {
    // Origin tracking must be ready before matching, since every child is checked for a XAML
    // origin.
    XamlOriginTracker.EnsureBootstrapped(liveRoot);
    return MatchSubtree(liveRoot, xamlRoot, MatchReason.Root);
  }

  private static IEnumerable<MatchedPair> MatchSubtree(DependencyObject liveNode, XElement xamlNode, MatchReason matchReason)
  {
    // The pair for this node comes first, so parents are always listed before their children.
    yield return new MatchedPair(xamlNode, liveNode, matchReason);

    var xamlChildren = GetChildren(xamlNode);
    if (xamlChildren.Count == 0)
      yield break;

    // Shared by all live children of one parent, so each XAML child is paired at most once.
    var matched = new HashSet<XElement>();
    foreach (var liveChild in GetChildren(liveNode))
      foreach (var pair in MatchChild(liveChild, xamlChildren, matched))
        yield return pair;
  }

  private static IEnumerable<MatchedPair> MatchChild(
    DependencyObject liveChild, IReadOnlyList<XElement> xamlChildren, HashSet<XElement> matched)
  {
    // Runtime-synthesised wrappers: have no XAML origin, so they cannot match any XAML element.
    // Descend looking for the real elements hiding inside them.
    if (!XamlOriginTracker.HasXamlOrigin(liveChild))
    {
      // Grandchildren reuse the parent's candidate list and matched set, so they pair with XAML
      // siblings of the wrapper.
      foreach (var pair in DescendThroughRuntimeWrapper(liveChild, xamlChildren, matched))
        yield return pair;

      yield break;
    }

    // A live child with no candidate is skipped together with its whole subtree.
    if (FindMatch(liveChild, xamlChildren, matched) is not var (xamlMatch, matchReason))
      yield break; // nothing to re-create, nothing to destroy.

    // Marked before recursing, so later live siblings cannot claim the same XAML element.
    matched.Add(xamlMatch);
    foreach (var pair in MatchSubtree(liveChild, xamlMatch, matchReason))
      yield return pair;
  }

  private static IEnumerable<MatchedPair> DescendThroughRuntimeWrapper(
    DependencyObject wrapper, IReadOnlyList<XElement> xamlChildren, HashSet<XElement> matched)
  {
    foreach (var grandChild in GetChildren(wrapper))
      foreach (var pair in MatchChild(grandChild, xamlChildren, matched))
        yield return pair;
  }

  /// <summary>
  /// Finds a matching xml element for the current live since they share the same type.
  /// This is how the system tracks changes. The element set is considered 'unique'.
  /// </summary>
  /// <param name="liveChild">The visual element to match against.</param>
  /// <param name="xamlChildren">The candidates.</param>
  /// <param name="matched">Existing matches set.</param>
  /// <returns>The xml element or null if not existing.</returns>
  private static (XElement Xaml, MatchReason Reason)? FindMatch(
    DependencyObject liveChild, IReadOnlyList<XElement> xamlChildren, HashSet<XElement> matched)
  {
    var name = liveChild.TryGetName();
    // Only the short CLR type name is compared with the XML local name, so the XML namespace plays
    // no part.
    var typeName = liveChild.GetType().Name;

    // Candidates of the same type that haven't been spoken for yet.
    var candidates = xamlChildren.Where(x => !matched.Contains(x) && x.Name.LocalName == typeName);

    // If @liveChild has a name, prefer the candidate that carries the same name and fallback to the first one.
    var matchReason = string.IsNullOrEmpty(name) ? MatchReason.Structural : MatchReason.Name;
    // A named live element matches only a candidate with that same name; it never falls back to a
    // different candidate of its type.
    var xamlChild = matchReason == MatchReason.Name
                      ? candidates.FirstOrDefault(x => x.GetElementName() == name)
                      : candidates.FirstOrDefault();

    return xamlChild != null ? (xamlChild, matchReason) : null;
  }

  private static IReadOnlyList<XElement> GetChildren(XElement root)
  {
    var children = new List<XElement>();
    // Only direct children of the root are kept; the callback returns the child unchanged.
    XamlTreeWalker.Walk(root, root, (XElement child, XElement parent) =>
    {
        if (child != root && parent == root)
          children.Add(child);
        return child;
    });
    return children;
  }

  private static IReadOnlyList<DependencyObject> GetChildren(DependencyObject root)
    => ElementTreeWalker.GetChildren(root);
}
