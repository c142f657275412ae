/*
 * Converts the endpoints provider enum from the web feature into the matching Rider.Model protocol
 * enum.
 */
using System;
using JetBrains.MelbeTra.Feature.Services.Web.AspRouteTemplates.EndpointsProvider;

namespace JetBrains.Rider.Backend.Features.Microservices
{
    public static class EndpointsProviderTypeExtensions
    {
        public static Rider.Model.RdEndpointsProviderType ToRdEndpointsProviderType(
            this EndpointsProviderType endpointsProviderType)
        {
            switch (endpointsProviderType)
            {
                case EndpointsProviderType.AspNetCore:
                    return Rider.Model.RdEndpointsProviderType.AspNetCore;

                // Only AspNetCore has a counterpart, so any other value throws
                // ArgumentOutOfRangeException instead of being mapped.
                default:
                    throw new ArgumentOutOfRangeException(nameof(endpointsProviderType), endpointsProviderType, null);
            }
        }
    }
}
