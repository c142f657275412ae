/*
 * Parameter state used while no implementation is attached: non-null requests throw, and null ones
 * are ignored.
 */
using System.Diagnostics.CodeAnalysis;
using JdbcDriver.Backend.Contracts.Models;
using SqlServerDriver.Backend.Protocol.Exceptions;

namespace SqlServerDriver.Backend.Protocol.Jdbc.Parameters.States
{
    public class NotReadyState : IProtocolStatementParameterState
    {
        public static NotReadyState Instance { get; } = new();

        private NotReadyState()
        {
        }

        [SuppressMessage(
            "MelbeTra",
            "Rd.Asserts.NPE",
            Justification = "if statement check on null before the throw is written on purpose")]
        public void SetValue(RdSetValueRequest? request)
        {
            // A null request, which ReadyState treats as clearing the pending value, is accepted
            // silently here because there is nothing to clear.
            if (request is null)
                return;

            throw NotReady();
        }

        public void MarkAsOut(int? type)
        {
            // As with SetValue, only a real out type is rejected; null is a no-op.
            if (type is not null)
                throw NotReady();
        }

        private static ProtocolObjectNotReadyException NotReady() => new(nameof(ProtocolStatementParameter));
    }
}
