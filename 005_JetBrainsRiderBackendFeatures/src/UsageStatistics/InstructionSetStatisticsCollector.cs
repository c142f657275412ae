/*
 * Reports as a usage metric which CPU instruction set extensions the running runtime says are
 * supported. The constructor registers an event group with one enum-valued event. GetMetricsAsync
 * probes each enum value by reflection and emits one metric per supported set. A probe builds a
 * type name under System.Runtime.Intrinsics.Arm or X86 and reads its static IsSupported property;
 * a missing type or property, a non-bool value, or an exception counts as unsupported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.TestRunner.Abstractions;
using JetBrains.UsageStatistics.FUS.Collectors;
using JetBrains.UsageStatistics.FUS.EventLog;
using JetBrains.UsageStatistics.FUS.EventLog.Events;
using JetBrains.UsageStatistics.FUS.EventLog.Fus;

namespace JetBrains.Rider.Backend.Features.UsageStatistics
{
    [JetBrains.Application.ShellComponent]
    [ZoneMarker(typeof(INetCoreHostZone))]
    public class InstructionSetStatisticsCollector : ApplicationUsagesCollector
    {
        private readonly EventLogGroup myGroup;
        private readonly EventId1<InstructionSet> myInstructionSetEvent;

        public InstructionSetStatisticsCollector(
            FeatureUsageLogger featureUsageLogger)
        {
            myGroup = new EventLogGroup("dotnet.cpu", "CPU info", 1, featureUsageLogger);
            myInstructionSetEvent = myGroup.RegisterEvent("instructions", "CPU instruction sets",
                EventFields.Enum<InstructionSet>("set", "Instruction set"));
        }

        public override EventLogGroup GetGroup()
        {
            return myGroup;
        }


        public override Task<ISet<MetricEvent>> GetMetricsAsync(Lifetime lifetime)
        {
            // Probing runs synchronously on every call, and the returned task is already
            // completed.
            var events = InstructionSetSupport.Current()
                .Select(set => myInstructionSetEvent.Metric(set))
                .ToList();

            return Task.FromResult(events.ToSet());
        }

        /// <summary>
        /// Each member's name is put verbatim into a type name, so a value whose name matches no
        /// intrinsics class is simply reported as unsupported.
        /// </summary>
        public enum InstructionSet
        {
            Aes,
            Avx,
            Avx2,
            AvxVnni,
            Bmi1,
            Bmi2,
            Fma,
            Lzcnt,
            Pclmulqdqulqdq,
            Popcnt,
            Sse,
            Sse2,
            Sse3,
            Sse41,
            Sse42,
            Ssse3,
            AdvSimd,
            Crc32,
            Dp,
            Rdm,
            Sha1,
            Sha256
        }

        private class InstructionSetSupport
        {
            public static IEnumerable<InstructionSet> Current()
            {
                // Values in this array are probed under the Arm namespace and all others under
                // X86. For example, Crc32 becomes System.Runtime.Intrinsics.Arm.Crc32 and Avx2
                // becomes System.Runtime.Intrinsics.X86.Avx2.
                var armInstructions = new[]
                    {InstructionSet.AdvSimd, InstructionSet.Crc32, InstructionSet.Dp, InstructionSet.Rdm, InstructionSet.Sha1, InstructionSet.Sha256};
                foreach (InstructionSet instructionSet in Enum.GetValues(typeof(InstructionSet)))
                {
                    var arch = armInstructions.Contains(instructionSet) ? "Arm" : "X86";
                    var typeName =  $"System.Runtime.Intrinsics.{arch}.{instructionSet}";
                    if (IsSupported(typeName))
                    {
                        yield return instructionSet;
                    }
                }
            }

            private static bool IsSupported(string typeName)
            {
                try
                {
                    // Type.GetType with a name that is not assembly-qualified searches only the
                    // calling assembly and the core library, and it returns null when nothing is
                    // found.
                    var type = Type.GetType(typeName);
                    if (type == null) return false;
                    var supported = type.GetProperty("IsSupported");
                    if (supported == null)
                        return false;
                    // The null target is used because IsSupported is read as a static property.
                    var value = supported.GetValue(null);
                    // A null or non-bool value also counts as unsupported.
                    return value is bool && (bool) value;
                }
                catch (Exception e)
                {
                    // Can't check if type's not available (e.g. netframework)
                    Logger.Verbose(Logger.GetLogger(typeof(InstructionSetSupport)), e);
                    return false;
                }
            }
        }
    }
}
