/*
 * Holds the name of the .NET runtime event source, plus the keyword masks and event ids that
 * select and identify its garbage collection and JIT events.
 */
namespace JetBrains.Rider.Backend.Product.PerformanceMonitoring
{
    public static class EventConstants
    {
        public const string DotNETRuntimeEventSourceName = "Microsoft-Windows-DotNETRuntime";

        /// <summary>
        /// Each keyword is a bit mask, so several can be combined with bitwise OR into one
        /// EventKeywords value.
        /// </summary>
        public const long GCKeyword = 0x0000000000000001;
        public const long JitKeyword = 0x0000000000000010;
        public const long CompilationDiagnosticsKeyword = 0x0000002000000000;

        public const int GCStartEventId = 1;
        public const int GCEndEventId = 2;
        public const int GCHeapStatsEventId = 4;
        public const int MethodLoadVerboseEventId = 143;
        public const int MethodJittingStartedEventId = 145;
        public const int R2RGetEntryPointEventId = 159;
    }
}
