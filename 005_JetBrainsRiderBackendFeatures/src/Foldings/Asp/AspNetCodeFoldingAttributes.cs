/*
 * Registers one highlighter group for ASP.NET foldings and three highlighters with a border
 * effect. Each highlighter points at the group through GroupId. The string constants below serve
 * both as the ids read by these attributes and as values that other code can reference.
 */
using JetBrains.Rider.Backend.Resources;
using JetBrains.TextControl.DocumentMarkup;

namespace JetBrains.Rider.Backend.Features.Foldings.Asp;

[RegisterHighlighterGroup(
  id: GROUP_ID,
  title: "ASP.NET Foldings",
  priority: HighlighterGroupPriority.DEFAULT_COLORS,
  RiderNamesProviderType = typeof(AspNetCodeFoldingNamesProvider),
  RiderPresentableNameResourceType = typeof(Strings),
  RiderPresentableNameResourceName = nameof(Strings.AspNetFoldingsHighlighterGroup))]
[RegisterHighlighter(
  id: RENDER_BLOCK_ATTRIBUTES,
  GroupId = GROUP_ID,
  EffectType = EffectType.BORDER)]
[RegisterHighlighter(
  id: SUBSTITUTION_ATTRIBUTES,
  GroupId = GROUP_ID,
  EffectType = EffectType.BORDER)]
[RegisterHighlighter(
  id: WEB_CONTAINER_ATTRIBUTES,
  GroupId = GROUP_ID,
  EffectType = EffectType.BORDER)]
public static class AspNetCodeFoldingAttributes
{
  /// <summary>
  /// The attributes above read these same constants, so renaming a value changes the registered id
  /// everywhere at once. Each value stays in use by both the registration and its callers.
  /// </summary>
  public const string GROUP_ID = "MelbeTra ASP.NET Folding Group";
  public const string RENDER_BLOCK_ATTRIBUTES = "MelbeTra ASP.NET Render Block Folding";
  public const string SUBSTITUTION_ATTRIBUTES = "MelbeTra ASP.NET Substitution Folding";
  public const string WEB_CONTAINER_ATTRIBUTES = "MelbeTra ASP.NET Web Container Folding";
}
