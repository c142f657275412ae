/*
 * Converts virtual-indentation highlighters into `VirtualFormattingHighlighterModel` protocol
 * models. It selects highlighters by their attribute id. It then combines the indent data from the
 * highlighting with the layer, attributes and properties from the registry and with the shifted
 * offsets.
 */
using System;
using JetBrains.Application.Parts;
using JetBrains.Diagnostics;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Daemon.Registration;
using JetBrains.RdBackend.Common.Features.Daemon;
using JetBrains.MelbeTra.Daemon.VirtualFormatter;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.Rider.Model;
using JetBrains.TextControl.DocumentMarkup;
using JetBrains.TextControl.DocumentMarkup.VirtualIndents;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ReaderMode;

[SolutionComponent(Instantiation.ContainerAsyncAnyThreadSafe)]
public class RiderVirtualFormattingModelCreator : IRiderHighlighterModelCreator
{
  private readonly ILogger myLogger;
  private readonly IRiderHighlighterRegistry myHighlighterRegistry;

  public RiderVirtualFormattingModelCreator(ILogger logger,  IRiderHighlighterRegistry registry)
  {
    myLogger = logger;
    myHighlighterRegistry = registry;
  }

  public bool Accept(IHighlighter highlighter)
  {
    // Selection is by a fixed attribute id string, not by highlighting type. `CreateModel`
    // therefore checks the type itself.
    return highlighter.AttributeId == "MelbeTra Virtual Indentation";
  }

  public int Priority => HighlighterModelCreatorPriorities.INLAYS;

  public HighlighterModel CreateModel(long id, AbstractDocumentVersion documentVersion, IHighlighter highlighter, int shift)
  {
    var virtualIndentingHighlighting  = highlighter.GetHighlighting() as IVirtualIndentingHighlighting;
    // An accepted highlighter whose highlighting is not `IVirtualIndentingHighlighting` throws
    // `ArgumentException`, with a readable dump of the highlighter.
    if (virtualIndentingHighlighting == null)
      throw new ArgumentException("Highlighter " + RiderMarkupUtils.PrettyPrint(highlighter) + " doesn't have a/an IVirtualIndentingHighlighting highlighting model!");

    myLogger.Trace("Creating virtual indenting highlighter");
    var layer = myHighlighterRegistry.GetLayer(highlighter);
    // The error-stripe mark is shown only for highlighters whose area type is EXACT_RANGE.
    var isErrorStripeMarkVisible = highlighter.AreaType == AreaType.EXACT_RANGE;
    var textAttributesKeyModel = myHighlighterRegistry.GetTextAttributesKeyModel(highlighter.AttributeId);
    var properties = myHighlighterRegistry.GetPropertiesOrDefault(highlighter.AttributeId);
    // Both ends are moved by the same `shift`. For example, range 20..25 with shift -5 gives
    // 15..20.
    int stOff = highlighter.Range.StartOffset + shift;
    int endOff = highlighter.Range.EndOffset + shift;

    // The parent start offset, relative spaces and start offset come unchanged from the
    // highlighting. Only the highlighter range is shifted.
    return new VirtualFormattingHighlighterModel(virtualIndentingHighlighting.ParentStartOffset, virtualIndentingHighlighting.RelativeSpaces, virtualIndentingHighlighting.StartOffset,  layer, isErrorStripeMarkVisible,
      documentVersion, false, false, false, null, textAttributesKeyModel, id, properties, stOff, endOff);
  }
}
