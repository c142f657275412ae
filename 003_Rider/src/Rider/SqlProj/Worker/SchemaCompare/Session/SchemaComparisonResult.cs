/*
 * Carries whether a schema comparison found any differences between source and target.
 */
namespace Rider.Sqlproj.Worker.SchemaCompare.Session;

public readonly struct SchemaComparisonResult(bool hasDifferences)
{
    public bool HasDifferences => hasDifferences;
}
