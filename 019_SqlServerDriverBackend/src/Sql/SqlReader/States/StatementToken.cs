/*
 * Describes one statement outcome, built only through three static factories: a result set, an
 * update count, or an error that carries its exception.
 */
namespace SqlServerDriver.Backend.Sql.SqlReader.States
{
    internal class StatementToken
    {
        /// <summary>
        /// Count defaults to -1, so ResultSet and Error tokens both report -1. IsUpdateCount is
        /// true only when the result-set flag is false and no exception is held; for example,
        /// UpdateCount(5) gives Count 5 and IsUpdateCount true.
        /// </summary>
        private StatementToken(int count = -1, bool isResultSet = false, Exception? error = null)
        {
            Count = count;
            IsResultSet = isResultSet;
            Exception = error;
        }

        public int Count { get; }

        public Exception? Exception { get; }

        public bool IsResultSet { get; }

        public bool IsError => Exception != null;

        public bool IsUpdateCount => !IsResultSet && !IsError;

        public static StatementToken UpdateCount(int updateCount)
        {
            return new StatementToken(updateCount);
        }
        
        public static StatementToken ResultSet()
        {
            return new StatementToken(isResultSet: true);
        }
        
        public static StatementToken Error(Exception exception)
        {
            return new StatementToken(error: exception);
        }
    }
}
