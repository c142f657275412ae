/*
 * Method invoker for unreachable frames that refuses every call by throwing NotSupportedException,
 * so no method can be evaluated on their values. One shared Instance is passed to
 * UnreachableFrameObjectValueRole.
 */
using System;
using JetBrains.Util;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.MetadataLite.API;
using Mono.Debugging.MetadataLite.Services;

namespace Mono.Debugging.Win32.Snapshot
{
  public class UnreachableFrameMetadataInvocator : IMetadataLiteInvocator<ICorValue>
  {
    public ICorValue CallMethod(IStackFrame frame, IValueFetchOptions options, IMetadataTypeLite constructedType, IMetadataMethodLite method,
      IMetadataTypeLite[] methodTypeArguments, ICorValue thisObject, params ICorValue[] arguments)
    {
      throw new NotSupportedException();
    }

    public static UnreachableFrameMetadataInvocator Instance { get; } = new();
  }
}
