/*
 * Factory contract that pairs a set of names with creating a routing source from an attribute
 * class. That source turns individual attribute instances into Azure routing attributes.
 */
using System.Collections.Generic;
using JetBrains.MelbeTra.Feature.Services.Web.AspRouteTemplates.EndpointsProvider.AspNetHttpEndpoints.AttributeRouting;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp.Caches.SymbolCache;
using JetBrains.MelbeTra.Psi.CSharp.Tree;
using JetBrains.Rider.Backend.Features.AzureFunctions.Endpoints.Attributes;

namespace JetBrains.Rider.Backend.Features.AzureFunctions.Endpoints.Sources;

internal interface IAzureAttributeSourcesFactory
{
    IEnumerable<string> Names { get; }
    IAzureAttributeRoutingSource Create(IClass attributeClass);
}

internal interface IAzureAttributeRoutingSource : IAttributeRoutingSource
{
    /// <summary>
    /// May return null, so callers must check the result.
    /// </summary>
    IAzureRoutingAttribute? CreateRoutingAttribute(IAttribute attribute);
}
