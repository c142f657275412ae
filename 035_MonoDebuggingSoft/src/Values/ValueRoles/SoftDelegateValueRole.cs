/*
 * Delegate value role for the soft debugger. It reads delegate internals by field name:
 * method_info or the Method property for the invoked method, the delegates array for the
 * invocation list, m_target for the target and original_method_info for symbol lookup. The method
 * lookup is cached per fetch-options value, compared by ValueFetchOptionsComparer.
 * GetDelegateMethodSymbolsInfo finds module info for that method and then tries three symbol
 * readers in turn: the module's own reader, the debug data provider's reader for the assembly
 * path, and a last reader from that provider. The first reader that gives a usable document wins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Diagnostics;
using JetBrains.Diagnostics.StringInterpolation;
using JetBrains.Metadata.Reader.API;
using MetadataLite.API;
using MetadataLite.JetMetadataLite;
using JetBrains.Util;
using Mono.Debugger.Soft;
using Mono.Debugging.Backend.DelegateSubscribers;
using Mono.Debugging.Backend.Values;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client;
using Mono.Debugging.Client.Values;
using Mono.Debugging.Client.Values.DelegateSubscribers;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Soft.CallStacks;
using Mono.Debugging.Soft.MetadataLite;
using Mono.Debugging.Soft.MetadataLite.SoftMetadataLite;
using Mono.Debugging.Utils;
using Debugger.Common.ManagedSymbols;
using Debugger.Common.ManagedSymbols.UnmangedSymbols;
using Debugger.Common.PathResolution;
using Debugger.Common.Utils;
using JetBrains.Metadata.Reader.Impl;
using MetadataLite.Services;
using Mono.Debugging.Soft.TypeSystem;
using TypeSystem;
using static Mono.Debugging.Soft.SoftDebuggerAppDomainsInfo;

namespace Mono.Debugging.Soft.Values.ValueRoles
{
  public class SoftDelegateValueRole : SoftObjectValueRole, IDelegateValueRole<Value>
  {
    private readonly CachedValue<IMetadataMethodLite, IValueFetchOptions> myMethodCachedValue;

    public SoftDelegateValueRole(
      IValueReference<Value> valueReference,
      IReifiedType reifiedType,
      IValueFetchOptions creationOptions,
      IMetadataLiteInvocator<Value> invocator,
      IValueRoleFactory<Value> valueRoleFactory)
      : base(valueReference, reifiedType, creationOptions, invocator, valueRoleFactory)
    {
      // The cache factory prefers the method_info field when it is non-null and falls back to the
      // Method property, which must exist or NotNull throws. The chosen reference is read as an
      // object and converted by GetDelegateMethodPropertyAsMetadata.
      myMethodCachedValue = new CachedValue<IMetadataMethodLite, IValueFetchOptions>(
        options => this.GetDelegateMethodPropertyAsMetadata(options, delegateRole =>
        {
          var methodInfoFieldRef = delegateRole.GetInstanceFieldReference("method_info");
          IValueReference<Value> methodReference = !methodInfoFieldRef.IsNull(options)
            ? methodInfoFieldRef
            : delegateRole.GetInstancePropertyReference("Method")
              .NotNull("Unable to find Method property on System.Delegate");
          return methodReference.AsObject(options);
        }), ValueFetchOptionsComparer.Instance);
    }

    public IMetadataMethodLite GetMethodPropertyAsMetadata(IValueFetchOptions options)
    {
      return myMethodCachedValue.Get(options);
    }

    public int GetBoundedDelegatesCount(IValueFetchOptions options)
    {
      var delegatesFieldRef = GetInstanceFieldReference("delegates");

      // A null delegates field is treated as a single-cast delegate, so the count is 1. Otherwise
      // the count is the array's first-dimension length, for example 3 for a three-subscriber
      // invocation list.
      if (delegatesFieldRef.IsNull(options))
        return 1;

      return delegatesFieldRef.AsArray(options).Dimensions[0];
    }

    public IEnumerable<IDelegateValueRole<Value>> GetBoundedDelegates(IValueFetchOptions options)
    {
      return this.GetSubscribers("delegates", options);
    }

    public IObjectValueRole<Value> GetTarget(IValueFetchOptions options)
    {
      var tragetFieldRef = GetInstanceFieldReference("m_target");
      // Returns null instead of an object role when m_target is null.
      return !tragetFieldRef.IsNull(options) ? tragetFieldRef.AsObject(options) : null;
    }
    
    public bool HasDelegateMethodSymbolsInfo(IValueFetchOptions options, ILogger logger)
    {
      // Multicast delegates, with more than one bound delegate, give false. A single-cast delegate
      // gives true only when original_method_info is null.
      if (GetBoundedDelegatesCount(options) > 1)
      {
        return false;
      }

      return GetInstanceFieldReference("original_method_info").IsNull(options);
    }

    public DelegateSourceInfo GetDelegateMethodSymbolsInfo(
      IValueFetchOptions evaluationOptions,
      IDebuggerSession session,
      ILogger logger)
    {
      var softSession = (SoftDebuggerSession)session;
      // Callers must have ruled out a null method beforehand; NotNull throws here otherwise.
      var methodMetadata = GetMethodPropertyAsMetadata(evaluationOptions)
        .ReturnMoveNextIfAsyncLambda()
        .NotNull("In case method of delegate is null CanNavigate method should return false");

      SoftDebuggerModuleInfo moduleInfo;

      // A mirror-backed method gives its module directly. A JetMetadata method is matched to the
      // first loaded module whose assembly full name is equal. Any other metadata kind throws.
      switch (methodMetadata)
      {
        case SoftMetadataMethodMirrorLite { MethodMirror: var methodMirror }:
          moduleInfo = softSession.AppDomainsManager.GetOrCreateModuleInfo(methodMirror.DeclaringType.Module);
          break;
        case JetMetadataMethodLite jetMetadataMethodLite:
          moduleInfo = softSession.AppDomainsManager.GetAllModules().FirstOrDefault(
            x => jetMetadataMethodLite.Method.Assembly?.AssemblyName?.FullName == x.Module.Assembly.Metadata.FullName);
          break;
        default:
          throw new InvalidOperationException();
      }

      if (moduleInfo == null) 
        throw new InvalidOperationException($"Unable to get module info of {methodMetadata.Name} method");

      var module = moduleInfo.Module;

      // Returns null when the reader is null, the method has no symbols, the symbols list no
      // document, or the resolved path does not exist. More than one document makes
      // SingleOrDefault throw. On success it returns the path with the start line and column from
      // MethodCoords.
      DelegateSourceInfo? TryGetSymbols(IManagedSymbolReader symbolReader, IMetadataMethodLite method)
      {
        var methodSymbols = symbolReader?.GetMethod(method.MetadataToken);

        IManagedSymbolDocument symbolDocument;

        if (methodSymbols is not null)
        {
          symbolDocument = methodSymbols.Documents.SingleOrDefault();
          if (symbolDocument == null)
          {
            return null;
          }
        }
        else
        {
          return null;
        }

        var path = symbolDocument.Url.ResolveUserPathOrConvertUrl();
        if (!path.Exists())
        {
          return null;
        }

        var methodCoords = MethodCoords.Create(methodSymbols);
        return new DelegateSourceInfo(path.Path, methodCoords.StartLine, methodCoords.StartColumn);

      }

      var tryGetSymbols = TryGetSymbols(moduleInfo.Reader, methodMetadata);
      if (tryGetSymbols.HasValue)
      {
        return tryGetSymbols.GetValueOrDefault();
      }

      // The assembly location, parsed as a path, is paired with the module Mvid to ask the debug
      // data provider for a reader for the second attempt.
      var modulePath = FileSystemPath.TryParse(module.Assembly.Location);

      tryGetSymbols = TryGetSymbols(softSession.DebugDataProvider.GetSymbolReader(modulePath, moduleInfo.Mvid),
        methodMetadata);
      if (tryGetSymbols.HasValue)
      {
        return tryGetSymbols.GetValueOrDefault();
      }

      // On the final attempt a missing reader or method throws instead of returning null. The
      // document URL is returned without an existence check, and Single requires exactly one
      // document.
      IManagedSymbolReader symbolReader =
        softSession.DebugDataProvider.GetSymbolReader(modulePath, moduleInfo.Mvid, decompiled: true);

      var method = symbolReader.NotNull($"Cannot decompiled assembly by path {module.Assembly.Location}")
        .GetMethod(methodMetadata.MetadataToken).NotNull("Cannot get decompiled method symbols");
      
      var methodCoords = MethodCoords.Create(method);
      return new DelegateSourceInfo(method.Documents.Single().Url.OriginUrl, methodCoords.StartLine,
        methodCoords.StartColumn);
    }
  }
}
