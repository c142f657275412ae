/*
 * Reads the stored recent configurations string, which may be null.
 */
using JetBrains.Application.Parts;

namespace JetBrains.dotCover.Model.Interface.Settings;

[DerivedComponentsInstantiationRequirement(InstantiationRequirement.NotRequired)]
public interface IReadOnlyHistorySettings
{
    string? GetRecentConfigurationsString();
}
