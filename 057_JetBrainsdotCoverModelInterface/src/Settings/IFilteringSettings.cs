/*
 * Writable filtering settings: adds setters for the excluded assemblies and attributes strings.
 */
namespace JetBrains.dotCover.Model.Interface.Settings;

public interface IFilteringSettings : IReadOnlyFilteringSettings
{
    void SetExcludedAssembliesString(string? value);
    void SetExcludedAttributesString(string? value);
}
