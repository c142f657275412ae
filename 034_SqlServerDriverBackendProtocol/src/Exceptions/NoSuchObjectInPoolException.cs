/*
 * Exception reporting that a pool holds no object of the given type under the given id.
 */
using System;

namespace SqlServerDriver.Backend.Protocol.Exceptions;

public class NoSuchObjectInPoolException : Exception
{
    public NoSuchObjectInPoolException(Type type, int id)
        : base($"No object of type {type.FullName} with id = {id} in the pool. Have you forgotten to add it to a map on the frontend side?") { }
}
