using System;
using System.Collections.Generic;
using System.Linq;
using Debugger.Common.ManagedSymbols;
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.Values;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Client.AppDomainsInfo;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Win32.Frames;
using Mono.Debugging.Win32.TypeSystem;

namespace Mono.Debugging.Win32.Values
{
  /// <summary>
  /// One frame of the runtime's call stack in the backend's frame model: its method from its module's
  /// metadata, its arguments and locals over the runtime's IL frame (the locals named by the symbols'
  /// scopes at the frame's offset), its generic arguments as the runtime's types.
  /// </summary>
  public class CorFramePhysicalAdapter : IFramePhysicalAdapter<ICorValue>
  {
    protected readonly IStackFrame<ICorFrame> myFrame;
    protected readonly IValueServicesFacade<ICorValue> myValueServicesFacade;
    protected readonly CorDebuggerSession mySession;

    private IReadOnlyList<ICorDebugType> myGenericArguments;

    public CorFramePhysicalAdapter([NotNull] IStackFrame<ICorFrame> frame, [NotNull] IValueServicesFacade<ICorValue> valueServicesFacade,
      [NotNull] CorDebuggerSession session)
    {
      myFrame = frame;
      myValueServicesFacade = valueServicesFacade;
      mySession = session;
    }

    [CanBeNull] private ICorDebugFunction Function => myFrame.Frame.GetFunctionSafe();

    [CanBeNull] private ICorDebugModule Module => Function?.GetModule();

    [CanBeNull] private MethodSpecification MethodSpecification => Function is { } function ? CorMetadataUtil.GetMethodInfo(function, mySession) : null;

    [CanBeNull] private ICorIlFrame IlFrame => myFrame.Frame as ICorIlFrame;

    /// <summary>The app domain of the frame's module; null for a frame of no method.</summary>
    [CanBeNull]
    public ICorDebugAppDomain AppDomain => Module is { } module && module.GetAssembly().GetAppDomain(out var appDomain) >= 0 ? appDomain : null;

    public IMetadataMethodLite Method => MethodSpecification is { } method ? method.Method.ToLite(method.OwnerType) : null;

    public IModuleInfo ModuleInfo => Module is { } module ? mySession.AppDomainsManager.GetOrCreateModuleInfo(module) : null;

    public int IP => (int)(IlFrame?.GetIPAndMappingResultSafe()?.IP ?? 0);

    public int LocalVariableCount => (int)(IlFrame?.GetLocalsCount() ?? 0);

    public int ArgumentCount => Method?.Parameters.Length ?? 0;

    public ulong AppDomainId => AppDomain is { } appDomain && appDomain.GetID(out var id) >= 0 ? id : 0;

    public bool IsManaged => myFrame.Frame.GetFrameType() == ICorDebugFrameEx.CorFrameType.ILFrame;

    private CorTypeUniverse TypeUniverse => mySession.TypeUniverse;

    /// <summary>The runtime's generic arguments of the frame: those of the method's class, then those of the method.</summary>
    [NotNull]
    private IReadOnlyList<ICorDebugType> GenericArguments => myGenericArguments ??=
      myFrame.Frame.GetCorDebugFrame() is ICorDebugILFrame2 frame && frame.EnumerateTypeParameters(out var types) >= 0 && types != null
        ? types
        : Array.Empty<ICorDebugType>();

    private int TypeGenericParameterCount => MethodSpecification?.Method.DeclaringType.TypeParameters.Length ?? 0;

    public IReadOnlyList<IReifiedType> TypeGenericArguments =>
      GenericArguments.Take(TypeGenericParameterCount).Select(x => (IReifiedType)TypeUniverse.GetReifiedType(x)).ToList();

    public IReadOnlyList<IReifiedType> MethodGenericArguments =>
      GenericArguments.Skip(TypeGenericParameterCount).Select(x => (IReifiedType)TypeUniverse.GetReifiedType(x)).ToList();

    public IReifiedType ContainingType => Method?.OwnerType is { } ownerType ? TypeUniverse.GetReifiedType(AppDomainId, ownerType) : null;

    /// <summary>The method's parameters in order; an instance method's first argument of the runtime is its this, which is not among them.</summary>
    public IEnumerable<IValueReference<ICorValue>> GetArguments()
    {
      var method = Method;
      if (method == null || IlFrame is not { } ilFrame) yield break;
      var first = method.IsStatic ? 0 : 1;
      for (var i = 0; i < method.Parameters.Length; i++)
      {
        var index = first + i;
        yield return new CorFrameVariableReference(myFrame, method.Parameters[i].Name, method.Parameters[i].Type, ValueOriginKind.Argument,
          () => ilFrame.GetArgument(index), myValueServicesFacade.RoleFactory);
      }
    }

    /// <summary>The locals of the symbols' scopes that hold the frame's offset, by their names; none without symbols.</summary>
    public IEnumerable<IValueReference<ICorValue>> GetLocalVariables()
    {
      if (IlFrame is not { } ilFrame || GetSymbolMethod()?.RootScope is not { } root) yield break;
      var ip = IP;
      var count = LocalVariableCount;
      foreach (var variable in GetScopesAt(root, ip).SelectMany(x => x.LocalVariables).Where(x => x.IlIndex < count))
        yield return new CorFrameVariableReference(myFrame, variable.Name, null, ValueOriginKind.LocalVariable,
          () => ilFrame.GetLocalVariable(variable.IlIndex), myValueServicesFacade.RoleFactory);
    }

    [NotNull]
    private static IEnumerable<IManagedLocalScope> GetScopesAt([NotNull] IManagedLocalScope scope, int ip)
    {
      if (ip < scope.StartOffset || ip >= scope.EndOffset) yield break;
      yield return scope;
      foreach (var inner in scope.Children.SelectMany(x => GetScopesAt(x, ip)))
        yield return inner;
    }

    /// <summary>This frame kind exposes no extra compiler-generated variables.</summary>
    public IEnumerable<IValueReference<ICorValue>> GetCompilerGeneratedVariables()
    {
      yield break;
    }

    /// <summary>The instance method's this (the runtime's first argument); null for a static method.</summary>
    public virtual IValueReference<ICorValue> GetThis()
    {
      var method = Method;
      if (method == null || method.IsStatic || IlFrame is not { } ilFrame) return null;
      return new CorFrameVariableReference(myFrame, "this", method.OwnerType, ValueOriginKind.This, () => ilFrame.GetArgument(0),
        myValueServicesFacade.RoleFactory);
    }

    /// <summary>
    /// Whether a state-machine hoisted local with the 0-based scope index is live at the frame's
    /// offset; without symbols or recorded scopes it is taken to be.
    /// </summary>
    public bool ScopeMatchesCurrentIP(int fieldScopeIndex0Based)
    {
      if (GetSymbolMethod() is not { StateMachineHoistedLocalScopes: { } scopes } || fieldScopeIndex0Based >= scopes.Scopes.Length)
        return true;
      var scope = scopes.Scopes[fieldScopeIndex0Based];
      return scope.StartOffset <= IP && IP <= scope.EndOffset;
    }

    [CanBeNull]
    private IManagedSymbolMethod GetSymbolMethod() =>
      Module is { } module && Function is { } function ? mySession.GetModuleSymbols(module)?.Reader?.GetMethod(function.GetToken()) : null;

    IEnumerable<IValueReference> IFramePhysicalAdapter.GetArguments() => GetArguments();

    IEnumerable<IValueReference> IFramePhysicalAdapter.GetLocalVariables() => GetLocalVariables();

    IEnumerable<IValueReference> IFramePhysicalAdapter.GetCompilerGeneratedVariables() => GetCompilerGeneratedVariables();

    IValueReference IFramePhysicalAdapter.GetThis() => GetThis();
  }
}
