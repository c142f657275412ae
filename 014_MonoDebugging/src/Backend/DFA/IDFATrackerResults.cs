/*
 * Declares the data-flow tracking results for one statement as an enumeration of called methods,
 * each paired with an IL instruction. InstructionMethod is a positional record, so two entries are
 * equal only when both their instruction and their method are equal.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using JetBrains.Annotations;
using JetBrains.Metadata.IL;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.Backend.Values;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.Backend.DFA
{
    public interface IDFATrackerResults
    {
        /// <summary>
        /// May be enumerated more than once; whether that repeats work depends on the
        /// implementation.
        /// </summary>
        IEnumerable<InstructionMethod> FirstLevelCalledMethods { get; }

        public record InstructionMethod(Instruction Instruction, IMetadataMethod Method) : IEquatable<InstructionMethod>
        {
            public Instruction Instruction
            {
                get; init;
            } = Instruction;

            public IMetadataMethod Method
            {
                get; init;
            } = Method;

            /// <summary>
            /// Lets an entry be unpacked as var (instruction, method) = entry.
            /// </summary>
            public void Deconstruct(out Instruction Instruction, out IMetadataMethod Method)
            {
                Instruction = this.Instruction;
                Method = this.Method;
            }
        }
    }
}
