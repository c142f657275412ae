/*
 * Registers two gutter mark highlighters, one for running a method and one for an entry point.
 * Both sit one layer above additional document markup, and each uses its own gutter mark type.
 */
using JetBrains.Rider.Backend.Features.RunMarkers.RunMarkerGutterMarkImpls;
using JetBrains.TextControl.DocumentMarkup;

namespace JetBrains.Rider.Backend.Features.RunMarkers;

[RegisterHighlighter(
  id: RUN_METHOD_MARKER_ID,
  Layer = HighlighterLayer.ADDITIONAL_DOCUMENT_MARKUP + 1,
  EffectType = EffectType.GUTTER_MARK,
  GutterMarkType = typeof(StaticMethodRunMarkerGutterMark)
)]
[RegisterHighlighter(
  id: RUN_ENTRY_POINT_MARKER_ID,
  Layer = HighlighterLayer.ADDITIONAL_DOCUMENT_MARKUP + 1,
  EffectType = EffectType.GUTTER_MARK,
  GutterMarkType = typeof(EntryPointRunMarkerGutterMark)
)]
public static class RunMarkerAttributeIds {
  /// <summary>
  /// Each constant is the id under which its attribute above registers.
  /// </summary>
  public const string RUN_METHOD_MARKER_ID = "Melbetra Run Method Gutter Mark";
  public const string RUN_ENTRY_POINT_MARKER_ID = "Melbetra Run Entry Point Gutter Mark";
}
