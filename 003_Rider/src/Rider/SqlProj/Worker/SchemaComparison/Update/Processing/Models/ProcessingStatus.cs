/*
 * Outcome of processing one element: a skip reason when it was skipped, and none when it was
 * processed.
 */
#nullable enable
using JetBrains.Annotations;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Models
{
    internal readonly struct ProcessingStatus
    {
        public ElementRejectedReason? ElementSkipReason { get; }

        private ProcessingStatus(ElementRejectedReason? elementSkipReason)
        {
            ElementSkipReason = elementSkipReason;
        }

        [Pure]
        public static ProcessingStatus Skipped(ElementRejectedReason reason)
        {
            return new ProcessingStatus(reason);
        }

        [Pure]
        public static ProcessingStatus Processed()
        {
            // Parameterless struct construction leaves the reason null, so
            // default(ProcessingStatus) also reads as processed.
            return new ProcessingStatus();
        }

        public bool IsProcessed => !ElementSkipReason.HasValue;
    }
}
