/*
 * Wraps a DacFx SchemaComparisonResult and exposes only the differences worth showing. Every other
 * member forwards directly to the wrapped result.
 */
using Microsoft.SqlServer.Dac;
using Microsoft.SqlServer.Dac.Compare;

namespace Rider.Sqlproj.Worker.Operations.SchemaCompare;

public class SchemaCompareResult
{
    private readonly SchemaComparisonResult _result;
    /// <summary>
    /// This list is filled once in the constructor. Later Include or Exclude calls change the
    /// wrapped result, but they do not add entries here or remove them.
    /// </summary>
    private readonly List<SchemaDifference> _differences = [];

    public SchemaCompareResult(SchemaComparisonResult result)
    {
        _result = result;

        foreach (var difference in result.Differences)
        {
            if (ShouldShowDifference(difference))
            {
                _differences.Add(difference);
            }
        }
    }

    public IReadOnlyList<SchemaDifference> Differences => _differences;
    /// <summary>
    /// Counts only the differences that are shown. A comparison whose only differences are hidden
    /// ones therefore reports equal.
    /// </summary>
    public bool IsEqual => _differences.Count == 0;

    public bool IsValid => _result.IsValid;

    public bool Include(SchemaDifference difference)
    {
        return _result.Include(difference);
    }

    public bool Exclude(SchemaDifference difference)
    {
        return _result.Exclude(difference);
    }

    public IEnumerable<SchemaDifference> GetIncludeDependencies(SchemaDifference difference)
    {
        return _result.GetIncludeDependencies(difference);
    }

    public IEnumerable<SchemaDifference> GetExcludeDependencies(SchemaDifference difference)
    {
        return _result.GetExcludeDependencies(difference);
    }

    public string GetDiffEntrySourceScript(SchemaDifference difference)
    {
        return _result.GetDiffEntrySourceScript(difference);
    }

    public string GetDiffEntryTargetScript(SchemaDifference difference)
    {
        return _result.GetDiffEntryTargetScript(difference);
    }

    public SchemaComparePublishResult PublishChangesToDatabase(CancellationToken cancellationToken)
    {
        return _result.PublishChangesToDatabase(cancellationToken);
    }

    public SchemaComparePublishProjectResult PublishChangesToProject(string projectFolder,
        DacExtractTarget folderStructure)
    {
        return _result.PublishChangesToProject(projectFolder, folderStructure);
    }

    public SchemaCompareScriptGenerationResult GenerateScript(string? databaseName,
        CancellationToken cancellationToken)
    {
        return _result.GenerateScript(databaseName, cancellationToken);
    }

    /// <summary>
    /// A difference is hidden only when it is both not included and not excludable. Included=false
    /// with IsExcludable=false is hidden; Included=false with IsExcludable=true is shown; any
    /// Included=true is shown.
    /// </summary>
    private static bool ShouldShowDifference(SchemaDifference difference)
    {
        var excludedDifference = difference is { Included: false, IsExcludable: false };
        return !excludedDifference;
    }
}
