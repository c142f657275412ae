/*
 * Gutter mark for Azure Functions methods that reuses the base mark with the function app run
 * icon.
 */
using JetBrains.UI.Icons;
using JetBrains.UI.ThemedIcons;

namespace JetBrains.Rider.Backend.Features.AzureFunctions.RunMarkers
{
  internal sealed class AzureFunctionsMethodRunMarkerGutterMark : AzureFunctionsRunMarkerGutterMark
  {
    public AzureFunctionsMethodRunMarkerGutterMark() : base(AzureFrontendThemedIcons.FunctionAppRun.Id)
    {
    }
  }
}
