/*
 * Adapts a soft-debugger stack frame to the frame interface that value evaluation uses. It exposes
 * the IL offset, app domain, module, method, containing type and generic arguments, and hands out
 * value references for arguments, locals and `this`. The app domain, the managed flag and both
 * generic-argument lists are computed on first read and then kept in fields for the life of the
 * adapter. Argument and local enumerations are lazy iterators that build a new reference per item,
 * each sharing the frame and the facade's role factory. The non-generic interface members forward
 * to the typed ones.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Diagnostics;
using JetBrains.Metadata.Reader.Impl.CustomDebugInformation;
using JetBrains.Metadata.Utils;
using MetadataLite.API;
using Mono.Debugger.Soft;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.Values;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Client.AppDomainsInfo;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Soft.CallStacks;
using Mono.Debugging.Soft.MetadataLite;
using Mono.Debugging.Soft.MetadataLite.SoftMetadataLite;
using Mono.Debugging.Soft.TypeSystem;
using Mono.Debugging.Soft.Utils;
using Mono.Debugging.Soft.Values.ValueReferences;
using TypeSystem;

namespace Mono.Debugging.Soft.Values
{
  public class SoftFramePhysicalAdapter : IFramePhysicalAdapter<Value>
  {
    private readonly IStackFrame<StackFrame> myFrame;

    private readonly IValueServicesFacade<Value> myValueServicesFacade;

    /// <summary>
    /// Null until AppDomain is first read, then holds the frame's domain for later reads.
    /// </summary>
    private AppDomainMirror myAppDomain;

    private IReadOnlyList<IReifiedType> myTypeGenericArguments;
    
    private readonly SoftTypeUniverse myTypeUniverse;

    private IReadOnlyList<IReifiedType> myMethodGenericArguments;

    /// <summary>
    /// Nullable so that "not computed yet" is distinct from a computed false.
    /// </summary>
    private bool? myIsManaged;

    public SoftFramePhysicalAdapter(
      IStackFrame<StackFrame> frame, IValueServicesFacade<Value> valueServicesFacade)
    {
      myFrame = frame;
      myValueServicesFacade = valueServicesFacade;
      // The cast requires the facade's universe to be a SoftTypeUniverse; any other implementation
      // throws InvalidCastException when the adapter is constructed.
      myTypeUniverse = (SoftTypeUniverse)myValueServicesFacade.TypeUniverse;
    }

    [NotNull]
    public AppDomainMirror AppDomain => myAppDomain ??= myFrame.Frame.Domain;

    public int IP => myFrame.Frame.ILOffset;

    public IModuleInfo ModuleInfo => ((SoftDebuggerSession)myFrame.DebuggerSession).AppDomainsManager.GetOrCreateModuleInfo(myFrame.Frame.Method.DeclaringType.Module);

    /// <summary>
    /// Counts the same visible-variable list that GetLocalVariables enumerates, so the count
    /// matches the number of references yielded.
    /// </summary>
    public int LocalVariableCount => myFrame.Frame.GetVisibleVariables().Count;

    public int ArgumentCount => myFrame.Frame.Method.GetParameters().Length;

    public ulong AppDomainId => (ulong)AppDomain.Id;

    public bool IsManaged => myIsManaged ??= GetIsManaged();

    private bool GetIsManaged() => !myFrame.Frame.IsNativeTransition;

    public IMetadataMethodLite Method =>
      myFrame.GetSoftFrame().Method.ToLite();

    public IEnumerable<IValueReference<Value>> GetArguments()
    {
      var softStackFrame = myFrame.Frame;
      foreach (ParameterInfoMirror parameterInfo in softStackFrame.Method.GetParameters())
      {
        yield return new SoftArgumentReference(
          myFrame, parameterInfo, myValueServicesFacade.RoleFactory);
      }
    }

    public IValueReference<Value> GetThis()
    {
      if (myFrame.Frame.Method.IsStatic)
      {
        // A static method has no receiver, so callers get null instead of a reference.
        return null;
      }

      return new SoftThisReference(myFrame, myValueServicesFacade.RoleFactory);
    }

    public IReadOnlyList<IReifiedType> TypeGenericArguments =>
      myTypeGenericArguments ??= GetTypeGenericArguments();

    private IReadOnlyList<IReifiedType> GetTypeGenericArguments()
    {
      IReadOnlyList<TypeMirror> typeGenericArguments = TypeMirrorUtil.GetGenericArgumentsSafe(myFrame.GetSoftFrame().Method.DeclaringType);
      // ToList materialises the mapped types so the cached list is not re-mapped on every
      // enumeration.
      return typeGenericArguments.Select(mirror => myTypeUniverse.GetReifiedType(mirror)).ToList();
    }

    public IReadOnlyList<IReifiedType> MethodGenericArguments =>
      myMethodGenericArguments ??= GetMethodGenericArguments();

    private IReadOnlyList<IReifiedType> GetMethodGenericArguments()
    {
      IReadOnlyList<TypeMirror> typeGenericArguments = MethodMirrorUtil.GetGenericArgumentsSafe(myFrame.GetSoftFrame().Method);
      return typeGenericArguments.Select(mirror => myTypeUniverse.GetReifiedType(mirror)).ToList();
    }

    public IReifiedType ContainingType =>
      myTypeUniverse.GetReifiedType(myFrame.GetSoftFrame().Method.DeclaringType);
    
    public IEnumerable<IValueReference<Value>> GetLocalVariables()
    {
      IList<LocalVariable> localVariableCollection = myFrame.Frame.GetVisibleVariables();

      foreach (LocalVariable localVariable in localVariableCollection)
      {
        yield return new SoftLocalVariableReference(
          myFrame, localVariable, myValueServicesFacade.RoleFactory);
      }
    }

    IEnumerable<IValueReference> IFramePhysicalAdapter.GetCompilerGeneratedVariables() =>
      GetCompilerGeneratedVariables();

    /// <summary>
    /// Yields nothing, so this adapter reports no compiler-generated variables for soft frames.
    /// </summary>
    public IEnumerable<IValueReference<Value>> GetCompilerGeneratedVariables()
    {
      yield break;
    }

    /// <summary>
    /// Checks whether the hoisted-local scope at the given index contains the frame's current IL
    /// offset. It returns false only when the scope is known and the offset lies outside it. A
    /// missing method, reader, method symbols or hoisted-scope table, or an index past the table,
    /// all give true. Both ends are inclusive: for a scope of 10..40, offset 40 gives true and
    /// offset 45 gives false.
    /// </summary>
    public bool ScopeMatchesCurrentIP(int fieldScopeIndex0Based)
    {
      var session = (SoftDebuggerSession)myFrame.DebuggerSession;
      var frame = myFrame.Frame;
      var frameMethod = frame.Method;
      if (frameMethod == null)
      {
        return true;
      }

      // Reader may be null; the null-conditional then yields null symbols, and the next check
      // returns true.
      var symbols = session.AppDomainsManager.GetOrCreateModuleInfo(frameMethod.DeclaringType.Module)
        .Reader?.GetMethod((uint)frameMethod.MetadataToken);

      if (symbols is not { StateMachineHoistedLocalScopes: { } scopes })
      {
        return true;
      }

      var scopesArray = scopes.Scopes;
      if (fieldScopeIndex0Based < scopesArray.Length)
      {
        var scope = scopesArray[fieldScopeIndex0Based];
        if (scope.StartOffset > frame.Location.ILOffset
            || scope.EndOffset < frame.Location.ILOffset)
        {
          return false;
        }
      }

      return true;
    }
    
    IEnumerable<IValueReference> IFramePhysicalAdapter.GetArguments() => GetArguments();
    
    IEnumerable<IValueReference> IFramePhysicalAdapter.GetLocalVariables() => GetLocalVariables();
    
    IValueReference IFramePhysicalAdapter.GetThis() => GetThis();
  }
}
