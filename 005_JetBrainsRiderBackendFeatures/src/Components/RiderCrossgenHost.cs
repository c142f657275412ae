/*
 * Answers the crossgen model's GetInstructionSet request with a flag set of the instruction sets
 * the current CPU supports. The set is computed lazily, once, by testing each entry of a static
 * table against InstructionSetSupport.Current() and OR-ing in the flags that match. In builds that
 * define JET_MODE_ASSERT, the constructor also checks that the table covers exactly the values of
 * the InstructionSet enum.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using JetBrains.Application;
using JetBrains.Application.Threading;
using JetBrains.Collections;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using JetBrains.Util.Crossgen;

namespace JetBrains.Rider.Backend.Features.Components
{
    [ShellComponent]
    public class RiderCrossgenHost
    {
        /// <summary>
        /// Lazy means detection runs at most once per process, on the first request, and every
        /// later request returns the same value.
        /// </summary>
        private static readonly Lazy<InstructionSet> ourInstructionSet = new Lazy<InstructionSet>(GetInstructionSet);
        /// <summary>
        /// Pairs each enum flag with its probe on InstructionSetSupport. A flag that is absent here
        /// is never reported, which is the gap the assert-build check catches.
        /// </summary>
        private static readonly KeyValuePair<InstructionSet, Func<InstructionSetSupport, bool>>[] ourIsSupportedMapping =
        {
            new(InstructionSet.Aes, set => set.Aes),
            new(InstructionSet.Avx, set => set.Avx),
            new(InstructionSet.Avx2, set => set.Avx2),
            new(InstructionSet.AvxVnni, set => set.AvxVnni),
            new(InstructionSet.Bmi1, set => set.Bmi1),
            new(InstructionSet.Bmi2, set => set.Bmi2),
            new(InstructionSet.Fma, set => set.Fma),
            new(InstructionSet.Lzcnt, set => set.Lzcnt),
            new(InstructionSet.Pclmulqdq, set => set.Pclmulqdq),
            new(InstructionSet.Popcnt, set => set.Popcnt),
            new(InstructionSet.Sse, set => set.Sse),
            new(InstructionSet.Sse2, set => set.Sse2),
            new(InstructionSet.Sse3, set => set.Sse3),
            new(InstructionSet.Sse41, set => set.Sse41),
            new(InstructionSet.Sse42, set => set.Sse42),
            new(InstructionSet.Ssse3, set => set.Ssse3),
            new(InstructionSet.AdvSimd, set => set.AdvSimd),
            new(InstructionSet.Crc32, set => set.Crc32),
            new(InstructionSet.Dp, set => set.Dp),
            new(InstructionSet.Rdm, set => set.Rdm),
            new(InstructionSet.Sha1, set => set.Sha1),
            new(InstructionSet.Sha256, set => set.Sha256)
        };
        
        public RiderCrossgenHost(CrossgenModel model, IThreading threading)
        {
            // The handler ignores its lifetime and request arguments and is scheduled on
            // threading.Tasks.Scheduler.
            model.GetInstructionSet.Set((_, _) => ourInstructionSet.Value, null, threading.Tasks.Scheduler);

            AssertAllInstructionsPresented();
        }

        private static InstructionSet GetInstructionSet()
        {
            // Starts with no flags set. For example, a machine supporting only Sse and Sse2 yields
            // Sse | Sse2.
            InstructionSet instructions = 0;
            var instructionSet = InstructionSetSupport.Current();

            foreach (var (instruction, isSupported) in ourIsSupportedMapping)
                if (isSupported(instructionSet))
                    instructions |= instruction;

            return instructions;
        }

        /// <summary>
        /// The Conditional attribute drops every call to this method unless JET_MODE_ASSERT is
        /// defined, so builds without it skip the check entirely.
        /// </summary>
        [Conditional("JET_MODE_ASSERT")]
        private static void AssertAllInstructionsPresented()
        {
            var allValues = Enum.GetValues(typeof(InstructionSet)).Cast<InstructionSet>().ToHashSet();
            var mappedValues = ourIsSupportedMapping.Select(x => x.Key).ToHashSet();

            // The sets are compared in both directions, but the message lists only enum values
            // that are absent from the table.
            if (!allValues.SetEquals(mappedValues))
                throw new Exception("Missing enum values: " + string.Join(", ", allValues.Except(mappedValues)));
        }
    }
}
