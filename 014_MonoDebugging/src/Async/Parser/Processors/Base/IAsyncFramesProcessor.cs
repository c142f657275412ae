/*
 * Declares processors that recognise a frame and turn it into an async infrastructure frame, given
 * the parsing context and a payload handed down from a parent rule. The generic form narrows the
 * result of Process to one frame type. Its Process hides the base one rather than overriding it,
 * so an implementing class must supply both. ISupportInlining lets a processor offer further rules
 * whose frames may be folded into its own.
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

namespace Mono.Debugging.Async.Parser.Processors.Base
{
using Mono.Debugging.Async.Parser.Entries;
using Mono.Debugging.Async.Parser.Processors.Plan.Rules;
using Mono.Debugging.Backend.CallStacks;

    internal interface IAsyncFramesProcessor<TValue, TStackFrame> where TValue : class
    {
        bool Matches([JetBrains.Annotations.NotNull] IAsyncFramesClassifier classifier, [JetBrains.Annotations.NotNull] IStackFrame<TStackFrame> frame);

        /// <summary>
        /// The result is never null, so a processor that matched must always build a frame.
        /// </summary>
        [JetBrains.Annotations.NotNull]
        AsyncInfrastructureFrame<TValue, TStackFrame> Process([JetBrains.Annotations.NotNull] AsyncStackParsingContext<TValue, TStackFrame> context, [JetBrains.Annotations.NotNull] IStackFrame<TStackFrame> frame, ProcessorPayload<TValue, TStackFrame> payload);
    }
    /// <summary>
    /// TAsyncFrame is covariant, so a processor of a derived frame type can stand where one of its
    /// base frame type is expected.
    /// </summary>
    internal interface IAsyncFramesProcessor<out TAsyncFrame, TValue, TStackFrame> : IAsyncFramesProcessor<TValue, TStackFrame> where TAsyncFrame : AsyncInfrastructureFrame<TValue, TStackFrame> where TValue : class
    {
        [JetBrains.Annotations.NotNull]
        TAsyncFrame Process([JetBrains.Annotations.NotNull] AsyncStackParsingContext<TValue, TStackFrame> context, [JetBrains.Annotations.NotNull] IStackFrame<TStackFrame> frame, ProcessorPayload<TValue, TStackFrame> payload);
    }
    internal interface ISupportInlining<TValue, TStackFrame> where TValue : class
    {
        /// <summary>
        /// The payload is the one the parent rule created for this processor; the rules returned
        /// describe what may be inlined under it.
        /// </summary>
        IEnumerable<INextRule<TValue, TStackFrame>> GetInlineRules([JetBrains.Annotations.NotNull] AsyncStackParsingContext<TValue, TStackFrame> context, ProcessorPayload<TValue, TStackFrame> payload);
    }
}
