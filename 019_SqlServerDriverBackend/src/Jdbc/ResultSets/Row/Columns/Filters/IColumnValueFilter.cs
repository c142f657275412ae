namespace SqlServerDriver.Backend.Jdbc.ResultSets.Row.Columns.Filters;

/// <summary>
/// Rewrites the values of one column as they are read.
/// </summary>
internal interface IColumnValueFilter
{
    object Convert(object val);
}
