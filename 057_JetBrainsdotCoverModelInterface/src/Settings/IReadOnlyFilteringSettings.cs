/*
 * Reads the excluded assemblies and excluded attributes strings; either one may be null.
 */
using JetBrains.Application.Parts;

namespace JetBrains.dotCover.Model.Interface.Settings;

[DerivedComponentsInstantiationRequirement(InstantiationRequirement.NotRequired)]
public interface IReadOnlyFilteringSettings
{
    string? GetExcludedAssembliesString();
    string? GetExcludedAttributesString();
}
