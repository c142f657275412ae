/*
 * Exception raised on use of a protocol object that is not ready; NotReadyState throws it.
 */
using System;

namespace SqlServerDriver.Backend.Protocol.Exceptions;

public class ProtocolObjectNotReadyException : Exception
{
    public ProtocolObjectNotReadyException(string objectName)
        : base("An attempt was made to use protocol object = " + objectName + " which is not ready") { }
}
