/*
 * Finds the metadata of the method a delegate instance points to, using the runtime and method
 * locator from the session's SOS host. It reads a native method pointer from the delegate's
 * `_methodPtr` field, falling back to `_methodPtrAux`. The pointer is mapped to a declaring
 * ClrType and a method token. Then the module holding that type is found by its assembly path, and
 * the type and method are looked up in that module's metadata. Every step returns null when its
 * input is missing, so a null result means no method could be resolved.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Metadata.Access;
using JetBrains.Metadata.Reader.API;
using JetBrains.Util;
using Microsoft.Diagnostics.Runtime;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Client.AppDomainsInfo;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.MetadataLite.API;
using Mono.Debugging.MetadataLite.JetMetadataLite;
using Mono.Debugging.Win32.CallStacks.Async;

namespace Mono.Debugging.Win32.Sos
{
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class SosDelegateMethodMetadataRetriever
  {
    private readonly CorDebuggerSession myDebuggerSession;
    private readonly ModuleByNameProvider<ICorDebugModule> myModuleByNameProvider;

    public SosDelegateMethodMetadataRetriever(
      [NotNull] CorDebuggerSession debuggerSession,
      [NotNull] ModuleByNameProvider<ICorDebugModule> moduleByNameProvider)
    {
      myDebuggerSession = debuggerSession;
      myModuleByNameProvider = moduleByNameProvider;
    }

    [CanBeNull]
    public IMetadataMethodLite RetrieveMethodMetadata(
      [NotNull] IDelegateValueRole role,
      [NotNull] IValueFetchOptions options)
    {
      // The runtime is fetched only to check that it is present; if either it or the locator is
      // missing, no lookup is attempted.
      var runtime = myDebuggerSession.SosHost.GetRuntime();
      var methodLocator = myDebuggerSession.SosHost.GetMethodLocator();
      if (runtime == null || methodLocator == null)
        return null;
      // The `??` makes `_methodPtrAux` a fallback: it is read only when `_methodPtr` yields no
      // pointer, no token or no module metadata.
      return GetMethod(role, methodLocator, options, "_methodPtr") ?? GetMethod(role, methodLocator, options, "_methodPtrAux");
    }

    private IMetadataMethodLite GetMethod(
      [NotNull] IDelegateValueRole role,
      [NotNull] SosMethodLocator methodLocator,
      [NotNull] IValueFetchOptions options,
      [NotNull] string fieldName)
    {
      var methodPointer = GetMethodPointer(role, options, fieldName);
      if (methodPointer == null)
        return null;
      // The locator turns the raw code pointer into the ClrType that declares the method plus the
      // method's metadata token; null means the pointer could not be mapped.
      var methodToken = methodLocator.GetMethodMetadataTokenFromMethodPointer(methodPointer.Value);
      if (methodToken == null)
        return null;
      var (type, token) = methodToken.Value;
      return GetMethodMetadata(type, token);
    }

    private static IntPtr? GetMethodPointer(
      [NotNull] IDelegateValueRole role,
      [NotNull] IValueFetchOptions options,
      [NotNull] string fieldName)
    {
      var fieldReference = role.GetInstanceFieldReference(fieldName, true);
      if (fieldReference == null)
        return null;
      // A field that can't be read as a primitive gives null through `?.`, so the caller gets a
      // null pointer rather than an exception.
      return fieldReference.AsPrimitiveSafe(options)?.GetPrimitive<IntPtr>();
    }

    [CanBeNull]
    private IMetadataMethodLite GetMethodMetadata(
      [NotNull] ClrType type,
      int methodToken)
    {
      var metadataForModuleOfAType = GetMetadataForModuleOfAType(type);
      if (metadataForModuleOfAType == null)
        return null;
      var methodMetadataToken = methodToken;
      var metadataToken = type.MetadataToken;
      // The runtime type's metadata token is reinterpreted as an unsigned token to find the same
      // type in this module's metadata reader.
      var typeInfo = metadataForModuleOfAType.MetadataAssembly.GetTypeInfoFromToken(new MetadataToken((uint) metadataToken));
      // The method token must belong to a method of that type; `First` throws if no method's token
      // matches.
      return JetMetadataToLite.ToLite(typeInfo.GetMethods().First(x => x.Token.Value == methodMetadataToken), typeInfo.ToClassType());
    }

    [CanBeNull]
    private Debugger.Common.MetadataAndPdb.DebuggerModuleMetadata GetMetadataForModuleOfAType(
      [NotNull] ClrType type)
    {
      // The module's assembly name is parsed as a file path. An empty path yields null, and of
      // several modules loaded from that location only the first one's metadata is used.
      var locationFilePath = FileSystemPath.TryParse(type.Module.AssemblyName);
      return locationFilePath.IsEmpty ? null : myModuleByNameProvider.GetByLocation(locationFilePath).FirstOrDefault()?.Metadata;
    }
  }
}
