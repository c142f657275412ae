/*
 * Routing attribute for an Azure Function that combines the Azure, source, REST and general
 * routing attribute contracts and also exposes the function method it describes.
 */
using JetBrains.MelbeTra.Feature.Services.Web.AspRouteTemplates.EndpointsProvider.AspNetHttpEndpoints.AttributeRouting;
using JetBrains.MelbeTra.Psi;
using JetBrains.Rider.Backend.Features.AzureFunctions.Endpoints.Attributes;

namespace JetBrains.Rider.Backend.Features.AzureFunctions.Endpoints.Functions.Attributes;

internal interface IAzureFunctionRoutingAttribute : IAzureRoutingAttribute, ISourceRoutingAttribute, IRestRoutingAttribute, IRoutingAttribute
{
    IMethod FunctionMethod { get; }
}
