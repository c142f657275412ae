/*
 * Exposes a debuggee delegate object to the debugger: the method it calls, how many delegates it
 * chains, its target object, and the source file and position of its method. The method lookup is
 * built in the constructor and cached per fetch-options value. The symbols lookup reads that
 * cached method, maps its declaring type's assembly to a loaded module by full name, and then asks
 * the session's symbol reader for the method's metadata token. Most members first call
 * GetBoundedDelegatesCount, so single delegates and multicast delegates take different paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Debugger.Common;
using Debugger.Common.ManagedSymbols;
using Debugger.Common.ManagedSymbols.UnmangedSymbols;
using Debugger.Common.Utils;
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Diagnostics;
using JetBrains.Util;
using MetadataLite.API;
using MetadataLite.Services;
using Mono.Debugging.Backend.DelegateSubscribers;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client;
using Mono.Debugging.Client.AppDomainsInfo;
using Mono.Debugging.Client.Values;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Client.Values.ValueRoles;
using Mono.Debugging.Commons.Values;
using Mono.Debugging.Commons.Values.ValueRoles;
using Mono.Debugging.Utils;
using Mono.Debugging.Win32.TypeSystem;
using Mono.Debugging.Win32.Utils;
using TypeSystem;

namespace Mono.Debugging.Win32.Values.ValueRoles
{
  public class CorDelegateObjectValueRole :
    CorObjectValueRole,
    IDelegateValueRole<ICorValue>
  {
    /// <summary>
    /// Holds the delegate's method as metadata, keyed by fetch options, which are compared with
    /// ValueFetchOptionsComparer.
    /// </summary>
    readonly CachedValue<IMetadataMethodLite, IValueFetchOptions> myCachedUnderlyingMethod;
    
    public CorDelegateObjectValueRole(
      IValueReference<ICorValue> valueReference,
      CorReifiedType reifiedType,
      IValueFetchOptions creationOptions,
      IMetadataLiteInvocator<ICorValue> invocator,
      IValueRoleFactory<ICorValue> roleFactory
    ) : base(valueReference, reifiedType, creationOptions, invocator, roleFactory)
    {
      // The lambda reads the _methodBase field first and falls back to the Method property only
      // when that read yields null. If the field or the property is missing, NotNull throws with
      // the given message.
      myCachedUnderlyingMethod = new CachedValue<IMetadataMethodLite, IValueFetchOptions>(
        options => DelegateUtils.GetDelegateMethodPropertyAsMetadata(
          this,
          options,
          valueRole =>
            valueRole.GetInstanceFieldReference("_methodBase", true).NotNull("Can't find a _methodBase field on Delegate")
              .AsObjectSafe(options)
            ?? valueRole.GetInstancePropertyReference("Method", true).NotNull("Can't find a Method property on Delegate")
              .AsObject(options)
            ),
        ValueFetchOptionsComparer.Instance);
    }

    public IMetadataMethodLite GetMethodPropertyAsMetadata(IValueFetchOptions valueFetchOptions)
    {
      return myCachedUnderlyingMethod.Get(valueFetchOptions);
    }

    public int GetBoundedDelegatesCount(IValueFetchOptions options)
    {
      // _invocationCount is read as a native-sized integer and then narrowed to int.
      var count = (int) (IntPtr) this.GetInstanceFieldReference("_invocationCount", true)
        .AsPrimitive(options)
        .GetPrimitive();
      
      // There are some cases when a possible invocation count equals zero
      // but the delegate is valid and could be invoked.
      if (count == 0) return 1;

      // Callers compare this result with 1. A count of 0 is reported as 1, so such delegates take
      // the single-delegate paths in GetTarget and HasDelegateMethodSymbolsInfo, while a count of
      // 3 is returned unchanged.
      return count;
    }
    
    public IEnumerable<IDelegateValueRole<ICorValue>> GetBoundedDelegates(IValueFetchOptions options)
    {
      // DelegateUtils walks the _invocationList field to produce one role for each chained
      // delegate.
      return DelegateUtils.GetSubscribers(this, "_invocationList", options);
    }

    [CanBeNull]
    public IObjectValueRole<ICorValue> GetTarget(IValueFetchOptions options)
    {
      IValueReference<ICorValue> targetRef;
      // A single delegate reads its _target field directly, while a multicast delegate goes
      // through the Target property instead.
      if (GetBoundedDelegatesCount(options) == 1)
      {
        // When _methodPtrAux is non-zero, the method returns null without reading _target.
        if (this.GetInstanceFieldReference("_methodPtrAux", true)
          .AsPrimitive(options).GetPrimitive<IntPtr>() != IntPtr.Zero)
        {
          return null;
        }
        
        targetRef = this.GetInstanceFieldReference("_target", true)
            .NotNull("Unable to find \"_target\" field on the delegate");
      }
      else
      {
        targetRef = this.GetInstancePropertyReference("Target", true)
          .NotNull("Unable to find \"Target\" property on the delegate");
      }

      // A reference holding null gives null rather than an object role.
      return targetRef.IsNull(options) ? null : targetRef.AsObject(options);
    }

    public bool HasDelegateMethodSymbolsInfo(IValueFetchOptions options, ILogger logger)
    {
      // A delegate that chains more than one delegate reports no symbols info.
      if (GetBoundedDelegatesCount(options) > 1)
      {
        return false;
      }
      
      var baseMethodRef = (this.GetInstanceFieldReference("_methodBase", true))
        .NotNull("Unable to find \"_methodBase\" field on System.Delegate")
        .AsObjectSafe(options);
      // When _methodBase holds null, the method logs a warning and still returns true.
      if (baseMethodRef == null)
      {
        logger.Warn("_methodBase field is null on System.Delegate, supposing that we could navigate");
        return true;
      }

      // Only a method base of type DynamicMethod+RTDynamicMethod returns false here; any other
      // type, or a type that cannot be read, returns true.
      if (baseMethodRef.Type?.FullName == "System.Reflection.Emit.DynamicMethod+RTDynamicMethod")
      {
        return false;
      }
      
      return true;
    }

    public DelegateSubscribers.DelegateSourceInfo GetDelegateMethodSymbolsInfo(
      IValueFetchOptions evaluationOptions,
      IDebuggerSession session,
      ILogger logger
    )
    {
      var method = DelegateUtils.ReturnMoveNextIfAsyncLambda(
        GetMethodPropertyAsMetadata(evaluationOptions)
      );
      
      // we're getting a type's assembly, not method's 
      var assembly = method.DeclaringType.Assembly ?? throw new ArgumentException(
        $"Can't get info about assembly on ${method.DeclaringType.FullName} type"
      );

      string assemblyFullName = assembly.FullName;
      // Modules are matched on the exact assembly full name, and modules without metadata compare
      // as false and are skipped. The first match is cast to CorModuleInfo, and NotNull throws
      // when no module matches.
      var module = (CorAppDomainsInfo.CorModuleInfo) session.AppDomainsManager.GetAllModules()
        .FirstOrDefault(
          x => x.Metadata?.MetadataAssembly?.AssemblyName?.FullName.Equals(assemblyFullName) == true
        ).NotNull("Can't find a loaded assembly with fullname " + assemblyFullName);

      uint methodToken = method.MetadataToken;

      // The helper first tries a cheaper lookup that neither loads sources nor forces a search. It
      // accepts that result only when the method has a single document whose resolved path exists.
      // Otherwise it repeats the lookup with both options on and returns any method found,
      // throwing InvalidOperationException if there is none.
      IManagedSymbolMethod findSymbolMethodInfo(
        JetBrains.Debugger.CorApi.ComInterop.ICorDebugModule module,
        uint methodToken)
      {
        IManagedSymbolMethod symbolMethod = ((CorDebuggerSession) session).GetReaderForModule(module, isLoadSource: false, isForceSearch: false)?.GetMethod(methodToken);
        if (symbolMethod != null)
        {
          var symbolDocument = symbolMethod.Documents.SingleOrDefault();
          if (symbolDocument != null && DebugPathsUtils.Exists(DebugPathsUtils.ResolveUserPathOrConvertUrl(symbolDocument.Url)))
          {
            return symbolMethod;
          }
        }

        IManagedSymbolMethod method = ((CorDebuggerSession) session).GetReaderForModule(module, isLoadSource: true, isForceSearch: true)?.GetMethod(methodToken);
        if (method != null)
        {
          return method;
        }
        
        throw new InvalidOperationException();
      }
      
      var methodSymbol = findSymbolMethodInfo(module.Module, methodToken);
      // Single requires the found method to have exactly one document. The result combines that
      // document's resolved path with the start line and column that MethodCoords takes from the
      // method.
      var symbolDocument = methodSymbol.Documents.Single();
      var methodCoords = MethodCoords.Create(methodSymbol);
      
      return new DelegateSubscribers.DelegateSourceInfo(
        DebugPathsUtils.ResolveUserPathOrConvertUrl(symbolDocument.Url).Path,
        methodCoords.StartLine,
        methodCoords.StartColumn
        );
    }
    
  }
}
