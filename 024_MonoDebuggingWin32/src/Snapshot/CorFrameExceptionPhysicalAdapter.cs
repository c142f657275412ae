/*
 * Adapts an exception-trace frame to the physical-frame adapter so that `this` can be shown by its
 * type alone. GetThis resolves the frame's method through module metadata and, for an instance
 * method, returns an UnreachableThisValueReference of the declaring type; the object itself is
 * never read.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Metadata.Access;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.MetadataLite.API;
using Mono.Debugging.MetadataLite.JetMetadataLite;
using Mono.Debugging.Win32.Frames;
using Mono.Debugging.Win32.Values;

namespace Mono.Debugging.Win32.Snapshot
{
  public class CorFrameExceptionPhysicalAdapter : CorFramePhysicalAdapter
  {
    private readonly CorExceptionFrame myCorExceptionFrame;

    public CorFrameExceptionPhysicalAdapter([NotNull] IStackFrame<ICorFrame> frame, [NotNull] Mono.Debugging.Backend.Values.IValueServicesFacade<ICorValue> valueServicesFacade, [NotNull] CorDebuggerSession session)
      : base(frame, valueServicesFacade, session)
    {
      // Only CorExceptionFrame is accepted, since GetThis reads its Module and FunctionToken; any
      // other frame throws ArgumentException.
      myCorExceptionFrame = frame.Frame as CorExceptionFrame ?? throw new ArgumentException(nameof(frame));
    }

    public override IValueReference<ICorValue> GetThis()
    {
      var metadata = mySession.GetMetadataForModule(myCorExceptionFrame.Module);
      if (metadata == null) return null;

      var method = metadata.GetMethodFromToken(new MetadataToken(myCorExceptionFrame.FunctionToken));
      if (method == null) return null;

      var methodDeclaration = method.Method;
      // The property pattern also matches a null declaration, so missing metadata and static
      // methods both yield no `this`.
      if (methodDeclaration is not { IsStatic: false })
      {
        return null;
      }

      var declaringType = method.OwnerType;
      if (declaringType is null)
      {
        return null;
      }

      var liteType = (JetMetadataTypeLite)declaringType.ToLite();
      return new UnreachableThisValueReference(myFrame, liteType, myFrame.GetAppDomainId(), mySession.TypeUniverse);
    }
  }
}
