namespace JetBrains.dotCover.ViewModel.Interface
{
    using JetBrains.Application.BuildScript.Application.Zones;
    using JetBrains.dotCover.Model.Interface;

    /// <summary>
    /// The zone of the coverage view models, on top of the coverage model.
    /// </summary>
    [ZoneDefinition]
    public interface IDotCoverViewModelZone : IZone, IRequire<IDotCoverModelZone>
    {
    }
}
