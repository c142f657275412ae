/*
 * Settings holder with no logic: Unity path and arguments, connections folder, coverage and
 * attribute filters, and core configuration.
 */
using JetBrains.dotCover.Workspace.Contract.Filtering;
using JetBrains.Profiler.Factories;
using Newtonsoft.Json;

namespace JetBrains.dotCover.UnityService.Parameters;

internal class UnityServiceConfigParameters
{
    public string UnityPath { get; set; }
    public string UnityArgs { get; set; }
    public string ConnectionsFolderPath { get; set; }
    public CoverageFilterSet CoverageFilters { get; set; }
    public AttributeFilterSet AttributeFilters { get; set; }
    /// <summary>
    /// This is the only property declared nullable.
    /// </summary>
    public CoreConfiguration? CoreConfiguration { get; set; }
}
