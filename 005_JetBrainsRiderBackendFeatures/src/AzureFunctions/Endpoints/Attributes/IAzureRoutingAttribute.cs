using JetBrains.MelbeTra.Feature.Services.Web.AspRouteTemplates.EndpointsProvider.AspNetHttpEndpoints.AttributeRouting;

namespace JetBrains.Rider.Backend.Features.AzureFunctions.Endpoints.Attributes;

/// <summary>
/// A routing attribute of an Azure function, which the functions' attribute routing sources create.
/// </summary>
internal interface IAzureRoutingAttribute : IRoutingAttribute
{
}
