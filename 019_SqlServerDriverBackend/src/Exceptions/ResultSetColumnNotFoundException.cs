/*
 * Builds exceptions for a result-set column that was not found; the private constructor leaves
 * only the two factories, which put the missing index or name into the message.
 */
using System;

namespace SqlServerDriver.Backend.Exceptions;

internal class ResultSetColumnNotFoundException : Exception
{
    private ResultSetColumnNotFoundException(string message) : base(message)
    {
    }

    public static ResultSetColumnNotFoundException WithIndex(int index)
    {
        return new ResultSetColumnNotFoundException($"Column with index = {index} was not found");
    }

    public static ResultSetColumnNotFoundException WithName(string name)
    {
        return new ResultSetColumnNotFoundException("Column with name = " + name + " was not found");
    }
}
