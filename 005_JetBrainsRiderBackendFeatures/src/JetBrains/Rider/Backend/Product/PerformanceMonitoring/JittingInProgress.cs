/*
 * Records when JIT compilation of one method, known by its id, began.
 */
using System;

namespace JetBrains.Rider.Backend.Product.PerformanceMonitoring
{
    public struct JittingInProgress
    {
        public DateTime StartTime;
        public ulong MethodId;
    }
}
