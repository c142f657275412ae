/*
 * Declares that the code in this namespace requires both the language route template zone and the
 * ASP MVC zone.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.MelbeTra.Psi.AspRouteTemplates;
using JetBrains.MelbeTra.Psi.Asp.Mvc;

namespace JetBrains.Rider.Backend.Features.Microservices
{
    [ZoneMarker]
    public class ZoneMarker : IRequire<ILanguageRouteTemplateZone>, IRequire<IAspMvcZone>
    {
    }
}
