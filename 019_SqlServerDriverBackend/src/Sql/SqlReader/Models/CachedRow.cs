namespace SqlServerDriver.Backend.Sql.SqlReader.Models
{
    /// <summary>
    /// The values of one row as the provider's SQL types, read while the reader was drained.
    /// </summary>
    internal class CachedRow
    {
        public CachedRow(object[] sqlValues)
        {
            SqlValues = sqlValues;
        }

        public object[] SqlValues { get; }
    }
}
