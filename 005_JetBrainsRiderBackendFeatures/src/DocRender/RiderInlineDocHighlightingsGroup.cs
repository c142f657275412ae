/*
 * Marker type naming the static group that both inline doc highlightings report under, with a
 * localized title.
 */
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.Rider.Backend.Resources;

namespace JetBrains.Rider.Backend.Features.DocRender;

[RegisterStaticHighlightingsGroup(typeof(Strings), nameof(Strings.InlineDocHighlightingGroup_Text), false)]
public class RiderInlineDocHighlightingsGroup;
