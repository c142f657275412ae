/*
 * Declares a backend call stack that exposes its frames wrapped, as raw runtime frames and as
 * async logical frames. It also declares the hooks that attach extensions to a frame.
 * IStackFrameExtensionsProviders picks one provider for a frame, or null when none applies.
 * IStackFrameInternal joins the client frame with hierarchy and tag ownership and exposes the
 * frame's physical adapter.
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

namespace Mono.Debugging.Backend.CallStacks
{

    public interface ICallStack<out TFrame> : Mono.Debugging.Client.CallStacks.ICallStack
    {
        IReadOnlyList<IStackFrame<TFrame>> Frames { get; }

        /// <summary>
        /// May be null, so callers must check it before reading the frame.
        /// </summary>
        [JetBrains.Annotations.CanBeNull]
        IStackFrame<TFrame> TopFrame { get; }

        IReadOnlyList<TFrame> RawFrames { get; }

        IReadOnlyList<IStackFrame<TFrame>> AsyncFrames { get; }

        /// <summary>
        /// An internal interface member: only code inside this assembly can read or implement it.
        /// </summary>
        internal TFrame PhysicalTopFrame { get; }
    }
    public interface IStackFrameExtensionProvider<in TFrame>
    {
        bool IsApplicable([JetBrains.Annotations.NotNull] IStackFrame<TFrame> frame);

        IEnumerable<Mono.Debugging.Client.CallStacks.IStackFrameExtension> GetFrameExtensions([JetBrains.Annotations.NotNull] IStackFrame<TFrame> frame);
    }
    public interface IStackFrameExtensionsProviders<in TFrame>
    {
        /// <summary>
        /// Null means no provider applies to the frame.
        /// </summary>
        [JetBrains.Annotations.CanBeNull]
        IStackFrameExtensionProvider<TFrame> GetExtensionsProvider(IStackFrame<TFrame> frame);
    }
    public interface IStackFrameInternal : Mono.Debugging.Client.CallStacks.IStackFrame, Mono.Debugging.Backend.Values.ValueReferences.IDebuggerHierarchyObject, Mono.Debugging.Backend.Values.ValueReferences.IPersistentTagOwner
    {
        Mono.Debugging.Backend.Values.IFramePhysicalAdapter PhysicalAdapter { get; }
    }
}
