/*
 * Describes a rule for what may follow a processed frame: the processors allowed next, the payload
 * handed to each child, and a step that reshapes a child's result before it reaches the parent.
 * InlineEligible marks whether the rule may be used for inlining.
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

namespace Mono.Debugging.Async.Parser.Processors.Plan.Rules
{
using Mono.Debugging.Async.Parser.Entries;
using Mono.Debugging.Async.Parser.Processors.Base;

    internal interface INextRule<TValue, TStackFrame> where TValue : class
    {
        bool InlineEligible { get; }

        [JetBrains.Annotations.NotNull]
        IEnumerable<IAsyncFramesProcessor<TValue, TStackFrame>> Processors { get; }

        /// <summary>
        /// Tests a single processor, so a caller can check one without walking Processors.
        /// </summary>
        bool Matches([JetBrains.Annotations.NotNull] IAsyncFramesProcessor<TValue, TStackFrame> processor);

        ProcessorPayload<TValue, TStackFrame> CreateChildPayload();

        /// <summary>
        /// Must return a frame, either the child itself or one built from it.
        /// </summary>
        [JetBrains.Annotations.NotNull]
        AsyncInfrastructureFrame<TValue, TStackFrame> ProcessChildResult([JetBrains.Annotations.NotNull] AsyncInfrastructureFrame<TValue, TStackFrame> child);
    }
}
