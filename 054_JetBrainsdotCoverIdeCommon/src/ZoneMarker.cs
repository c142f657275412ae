/*
 * Marks this namespace's components as requiring the dotCover IDE common zone.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.dotCover.ViewModel.Zones;

namespace JetBrains.dotCover.Ide.Common
{
    [ZoneMarker]
    public class ZoneMarker : IRequire<IDotCoverIdeCommonZone>
    {
    }
}
