/*
 * Registers a highlighter group for Razor foldings and one border-effect highlighter inside it,
 * using the constants below as ids.
 */
using JetBrains.Rider.Backend.Resources;
using JetBrains.TextControl.DocumentMarkup;

namespace JetBrains.Rider.Backend.Features.Foldings.Razor;

[RegisterHighlighterGroup(
  id: GROUP_ID,
  title: "Razor Foldings",
  priority: HighlighterGroupPriority.DEFAULT_COLORS,
  RiderNamesProviderType = typeof(RazorCodeFoldingNamesProvider),
  RiderPresentableNameResourceType = typeof(Strings),
  RiderPresentableNameResourceName = nameof(Strings.RazorFoldingsHighlighterGroup))]
[RegisterHighlighter(
  id: CODE_FOLDING_ATTRIBUTE,
  GroupId = GROUP_ID,
  EffectType = EffectType.BORDER)]
public static class RazorCodeFoldingAttributes
{
  /// <summary>
  /// Used both as the group's id and as the highlighter's GroupId, which ties the highlighter to
  /// the group.
  /// </summary>
  public const string GROUP_ID = "MelbeTra Razor Code Folding Group";
  public const string CODE_FOLDING_ATTRIBUTE = "MelbeTra Razor Code Folding";
}
