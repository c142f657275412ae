/*
 * Six named states, Executed through Done, valued 0 to 5 in declaration order.
 */
namespace SqlServerDriver.Backend.Sql.SqlReader.States;

internal enum State
{
    Executed,
    HasRows,
    Reading,
    NoMoreRows,
    Faulted,
    Done
}
