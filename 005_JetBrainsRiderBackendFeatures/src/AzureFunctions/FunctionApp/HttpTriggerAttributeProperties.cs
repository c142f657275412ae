using System.Collections.Generic;

namespace JetBrains.Rider.Backend.Features.AzureFunctions.FunctionApp;

/// <summary>
/// The properties of a function's HTTP trigger: who may call it, with which methods, at which route.
/// </summary>
internal sealed class HttpTriggerAttributeProperties
{
  public HttpTriggerAttributeProperties(string authLevel, IReadOnlyCollection<string> methods, string route)
  {
    AuthLevel = authLevel;
    Methods = methods;
    Route = route;
  }

  public string AuthLevel { get; }
  public IReadOnlyCollection<string> Methods { get; }
  public string Route { get; }
}
