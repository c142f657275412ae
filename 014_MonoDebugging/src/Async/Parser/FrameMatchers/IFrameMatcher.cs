/*
 * Declares a predicate that tests a frame against an async-frames classifier; the contravariant
 * type parameter lets a matcher for a general frame type serve narrower ones.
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

namespace Mono.Debugging.Async.Parser.FrameMatchers
{
    using Mono.Debugging.Backend.CallStacks;

    internal interface IFrameMatcher<in TStackFrame>
    {
        bool Matches([JetBrains.Annotations.NotNull] IAsyncFramesClassifier classifier, [JetBrains.Annotations.NotNull] IStackFrame<TStackFrame> frame);
    }
}
