/*
 * Writable history: sets the recent configurations string, declared non-nullable unlike the
 * getter's result.
 */
namespace JetBrains.dotCover.Model.Interface.Settings;

public interface IHistorySettings : IReadOnlyHistorySettings
{
    void SetRecentConfigurationsString(string value);
}
