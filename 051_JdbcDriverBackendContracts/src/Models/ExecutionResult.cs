using JdbcDriver.Backend.Contracts.Interfaces;

namespace JdbcDriver.Backend.Contracts.Models
{
    /// <summary>
    /// <p>One result of an execution: a result set, or the count of rows a statement changed (-1 when
    /// no result is left).</p>
    /// </summary>
    public class ExecutionResult
    {
        private ExecutionResult(IJdbcResultSet? resultSet, int updateCount)
        {
            ResultSet = resultSet!;
            UpdateCount = updateCount;
        }

        public IJdbcResultSet ResultSet { get; }

        public int UpdateCount { get; }

        public bool IsResultSet() => ResultSet != null;

        public static ExecutionResult OfResultSet(IJdbcResultSet resultSet) => new(resultSet, -1);

        public static ExecutionResult OfUpdateCount(int updateCount) => new(null, updateCount);
    }

    /// <summary>
    /// <p>The counts of the statements of a batch, and the error that stopped it, if one did.</p>
    /// </summary>
    public class ExecuteBatchResult
    {
        public ExecuteBatchResult(int[] results, Exception? exception = null)
        {
            Results = results;
            Exception = exception;
        }

        public int[] Results { get; }

        public Exception? Exception { get; }
    }

    /// <summary>
    /// <p>An informational message the server sent while a statement ran.</p>
    /// </summary>
    public class ServerInformationMessage
    {
        public ServerInformationMessage(string message, string? stateCode, int number)
        {
            Message = message;
            StateCode = stateCode;
            Number = number;
        }

        public string Message { get; }

        public string? StateCode { get; }

        public int Number { get; }
    }
}
