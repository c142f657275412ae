/*
 * Declares the dotCover model zone as requiring the feature zone, and a zone marker requiring the
 * model zone.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.dotCover.Core.Platform.Zones;

namespace JetBrains.dotCover.Model.Interface;

[ZoneDefinition]
public interface IDotCoverModelZone : IZone, IRequire<IDotCoverFeatureZone>
{
}

[ZoneMarker]
public class ZoneMarker : IRequire<IDotCoverModelZone>
{
}
