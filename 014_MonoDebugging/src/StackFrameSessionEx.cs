using System.Linq;
using JetBrains.Annotations;
using Mono.Debugging.Backend;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Client.CallStacks;
using TypeSystem;

namespace Mono.Debugging
{
  public static class StackFrameSessionEx
  {
    /// <summary>The app domain the frame runs in.</summary>
    public static ulong GetAppDomainId([NotNull] this IStackFrame frame) => ((IStackFrameInternal)frame).PhysicalAdapter.AppDomainId;

    /// <summary>
    /// The type of the name (<c>Ns.Outer+Inner`1</c>) in the frame's app domain, constructed with the
    /// type arguments; null when the app domain has no such type. It is the reified type of the
    /// runtime's value type, which the caller knows and the name does not tell.
    /// </summary>
    [CanBeNull]
    public static dynamic GetType([NotNull] this IStackFrame frame, [NotNull] string typeName, [NotNull] params IReifiedType[] typeArguments)
    {
      var typeUniverse = frame.DebuggerSession.TypeUniverse;
      var type = typeUniverse.GetTypeByAssemblyQualifiedName(frame, typeName);
      if (type == null)
        return null;
      if (typeArguments.Length > 0)
        type = type.MakeGenericType(typeArguments.Select(x => x.MetadataType).ToArray());
      return typeUniverse.GetReifiedType(frame.GetAppDomainId(), type);
    }

    /// <summary>The type whose method the frame runs.</summary>
    [CanBeNull]
    public static IReifiedType GetContainingReifiedType([NotNull] this IStackFrame frame) => ((IStackFrameInternal)frame).PhysicalAdapter.ContainingType;

    /// <summary>The method the frame runs; null for a frame without one (a native frame).</summary>
    [CanBeNull]
    public static Mono.Debugging.MetadataLite.API.IMetadataMethodLite GetMetadataMethodLite([NotNull] this IStackFrame frame) =>
      ((IStackFrameInternal)frame).PhysicalAdapter.Method;

    /// <summary>The frame's session, as a session of the runtime whose values are of the given type.</summary>
    [NotNull]
    public static IDebuggerSessionInternal<TValue> GetSessionInternal<TValue>([NotNull] this IStackFrame frame) where TValue : class =>
      (IDebuggerSessionInternal<TValue>)frame.DebuggerSession;
  }
}
