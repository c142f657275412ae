using SqlServerDriver.Backend.Sql.SqlReader;
using SqlServerDriver.Backend.Sql.SqlReader.States;

namespace SqlServerDriver.Backend.Jdbc.Statements.Readers;

/// <summary>
/// Hands out the outcomes of one execution one by one, in the order the server sent them.
/// </summary>
internal class StatementExecutionResultReader(DrainableSqlDataReader reader)
{
    private readonly Queue<StatementToken> _pending = new();

    public DrainableSqlDataReader Reader { get; } = reader;

    /// <summary>
    /// The next outcome, or null when none is left.
    /// </summary>
    public StatementToken? Next()
    {
        if (_pending.Count == 0)
        {
            foreach (var token in Reader.NextResult())
            {
                _pending.Enqueue(token);
            }
        }

        return _pending.TryDequeue(out var next) ? next : null;
    }

    public void Close() => Reader.CloseSilently();
}
