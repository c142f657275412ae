/*
 * Builds an exception naming the operation that produced a result set; only ForOperation can
 * create it, since the constructor is private.
 */
using System;

namespace SqlServerDriver.Backend.Exceptions;

public class ResultSetReceivedException : Exception
{
    private ResultSetReceivedException(string operation) : base("Result Set was created from " + operation + " operation")
    {
    }

    public static ResultSetReceivedException ForOperation(string operation)
    {
        return new ResultSetReceivedException(operation);
    }
}
