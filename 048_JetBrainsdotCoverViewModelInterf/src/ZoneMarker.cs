/*
 * Marks this namespace's components, through an empty marker class, as requiring
 * IDotCoverViewModelZone.
 */
namespace JetBrains.dotCover.ViewModel.Interface
{
    using JetBrains.Application.BuildScript.Application.Zones;
    using JetBrains.dotCover.Model.Interface;
    
    [ZoneMarker]
    public class ZoneMarker : IRequire<IDotCoverViewModelZone>
    {
    }
}
