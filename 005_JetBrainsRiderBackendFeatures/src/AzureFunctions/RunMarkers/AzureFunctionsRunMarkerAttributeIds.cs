/*
 * Registers the gutter-mark highlighter for Azure Functions run markers, drawn one layer above
 * ADDITIONAL_CODE, and exposes its id as a constant.
 */
using JetBrains.TextControl.DocumentMarkup;

namespace JetBrains.Rider.Backend.Features.AzureFunctions.RunMarkers;

[RegisterHighlighter(
  AzureFunctionsRunMethodMarkerId,
  EffectType = EffectType.GUTTER_MARK,
  Layer = HighlighterLayer.ADDITIONAL_CODE + 1,
  GutterMarkType = typeof(AzureFunctionsMethodRunMarkerGutterMark))]
internal static class AzureFunctionsRunMarkerAttributeIds
{
  public const string AzureFunctionsRunMethodMarkerId = "Azure Functions Run Method Gutter Mark";
}
