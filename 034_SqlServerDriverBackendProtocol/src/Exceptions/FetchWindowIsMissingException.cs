/*
 * Exception thrown when a move is attempted while no fetch window exists.
 */
using System;

namespace SqlServerDriver.Backend.Protocol.Exceptions;

public class FetchWindowIsMissingException : Exception
{
    public FetchWindowIsMissingException()
        : base("Can\'t move since FetchWindow is missing") { }
}
