/*
 * Declares the static highlighting group that the inline prompt highlighting's severity attribute
 * refers to.
 */
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.Rider.Backend.Resources;

namespace JetBrains.Rider.Backend.Features.AI.Daemon;

[RegisterStaticHighlightingsGroup(typeof(Strings), "InlinePromptHighlightingGroup_Text", false)]
public class RiderInlinePromptHighlightingGroup
{
}
