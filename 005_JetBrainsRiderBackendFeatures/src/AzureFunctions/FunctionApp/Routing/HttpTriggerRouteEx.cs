using System.Text.RegularExpressions;

namespace JetBrains.Rider.Backend.Features.AzureFunctions.FunctionApp.Routing;

internal static class HttpTriggerRouteEx
{
  private static readonly Regex ourParameter = new(@"\{\*?([A-Za-z_][A-Za-z0-9_]*)[^}]*\}");

  /// <summary>
  /// The trigger's route as an HTTP client requests it: each route parameter by its name alone,
  /// without its constraints, default or optional marker ("products/{id:int?}" is "products/{id}").
  /// </summary>
  public static string GetRouteForHttpClient(this HttpTriggerAttributeProperties properties) =>
    properties.Route == null ? null : ourParameter.Replace(properties.Route, "{$1}");
}
