/*
 * Turns delegate values seen in the debugger into method metadata and lists the subscribers of
 * multicast delegates. Method resolution first rejects closure targets. It then tries to match a
 * compiler-generated lambda on a nested +<>c container by signature. Otherwise it reads
 * MetadataToken through the delegate's method info and resolves it on the target's type, or
 * through the declaring type's module in the frame's app domain when there is no target.
 * ReturnMoveNextIfAsyncLambda maps an async method to its state machine's MoveNext, and
 * GetSubscribers walks the delegate's invocation-list field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using JetBrains.Annotations;
using JetBrains.Diagnostics;
using JetBrains.Metadata.Access;
using JetBrains.Metadata.Reader.API;
using MetadataLite.API;
using MetadataLite.JetMetadataLite;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.Values;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Evaluation;
using Mono.Debugging.Utils;

namespace Mono.Debugging.Backend.DelegateSubscribers
{
  public static class DelegateUtils
  {
    [CanBeNull]
    public static IMetadataMethodLite GetDelegateMethodPropertyAsMetadata<TValue>(IDelegateValueRole<TValue> valueRole, [NotNull] IValueFetchOptions options, Func<IDelegateValueRole<TValue>, IObjectValueRole<TValue>> methodInfoProvider)
      where TValue : class
    {
      var target = valueRole.GetTarget(options);
      // A delegate whose target is a Closure object yields null, and none of the token-based
      // lookup is attempted.
      if (target?.Type.FullName.Equals("System.Runtime.CompilerServices.Closure") == true)
      {
        return null;
      }

      // A unique signature match on a +<>c container wins over the token path below.
      var method = DecompilerHack(valueRole, target);
      if (method != null)
      {
        return method;
      }
      
      var methodInfo = methodInfoProvider(valueRole);
      if (methodInfo.GetInstancePropertyReference("MetadataToken", throwIfAbsent: true) == null)
      {
        return null;
      }

      // The token arrives as a boxed primitive, and Convert.ToUInt32 widens or unboxes it. A zero
      // token ends the lookup with null.
      var methodToken = Convert.ToUInt32(methodInfo.GetInstancePropertyReference("MetadataToken", throwIfAbsent: true)
        .NotNull("Can't find MetadataToken property of a method").AsPrimitive(options).GetPrimitive());
      if (methodToken == 0)
      {
        return null;
      }

      // if it is not static we can just use type to get method
      if (target != null)
      {
        // For an instance method, the target's runtime type already holds the method, so only a
        // token match is needed. NotNull throws if none matches.
        return target.Type.LookupMethod(x => x.MetadataToken == methodToken, true).NotNull($"Can't find the method with ${methodToken}");
      }

      // With no target, the method is located through reflection objects: the declaring type's
      // assembly full name picks the module, and the type's own token picks the type.
      var declaringType = methodInfo.GetInstancePropertyReference("DeclaringType", throwIfAbsent: true)
        .NotNull("DeclaringType").AsObject(options);
      var assemblyFullName = declaringType.GetInstancePropertyReference("Assembly", throwIfAbsent: true).NotNull("Can't find Assembly property")
        .AsObject(options).GetInstancePropertyReference("FullName", throwIfAbsent: true).NotNull("Can't find FullName property").AsStringSafe(options);
      var assemblyFullNameAsString = (assemblyFullName ?? throw new InvalidOperationException("Cant cast assembly full name property to string")).GetString();

      var metadataToken = Convert.ToInt32(declaringType.GetInstancePropertyReference("MetadataToken", throwIfAbsent: true)
        .NotNull("Can't find MetadataToken property of a type").AsPrimitive(options).GetPrimitive());

      // Uses the app domain of the frame the delegate value came from, because modules are looked
      // up per domain.
      var appDomainId = valueRole.ValueReference.OriginatingFrame.GetAppDomainId();

      // Takes the first module whose assembly full name equals the string read above; NotNull
      // throws when none does.
      var moduleMetadata = valueRole.ValueReference.OriginatingFrame.DebuggerSession.AppDomainsManager
        .GetAppDomainInfoById(appDomainId).NotNull($"Can't get app domain with Id {appDomainId}").GetAllModules().FirstOrDefault(x => x.Metadata?.MetadataAssembly?.AssemblyName?.FullName == assemblyFullNameAsString)
        .NotNull($"Can't find a module for domain with id {appDomainId}").Metadata.NotNull("Can't get metadata for the module");
      IMetadataTypeInfo typeInfo = moduleMetadata.MetadataAssembly.GetTypeInfoFromToken(new MetadataToken((uint)metadataToken));
      // First throws if the type has no method with the token; the found method is wrapped as lite
      // metadata on that class type.
      return typeInfo.GetMethods().First(x => x.Token.Value == methodToken).ToLite(typeInfo.ToClassType());
    }

    [CanBeNull]
    private static IMetadataMethodLite DecompilerHack<TValue>([NotNull] IDelegateValueRole<TValue> valueRole,
      IObjectValueRole<TValue> target)
      where TValue : class
    {
      var maybeContainerClass = target?.Type.DeclaringType; //Looking up for delegate +<>c
      // For example, a declaring type named Foo accepts a target named Foo+<>c or
      // Foo+<>c__DisplayClass0; any other target, or one without a declaring type, gives null.
      if (maybeContainerClass == null || !target.Type.Name.StartsWith(maybeContainerClass.Name + "+<>c"))
        return null;

      var lambdaMethod = LookForMatchingPassedLambda(valueRole, target);
      if (lambdaMethod != null)
        return lambdaMethod;
      return null;
    }

    private static IMetadataMethodLite LookForMatchingPassedLambda<TValue>([NotNull] IDelegateValueRole<TValue> valueRole,
      IObjectValueRole<TValue> target) where TValue : class
    {
      // Only delegate types backed by JetMetadataTypeLite are handled; others give null.
      var jetValueRole = valueRole.Type as JetMetadataTypeLite;
      if (jetValueRole == null)
        return null;
      // Single throws unless the delegate type has exactly one Invoke method.
      var invokeMethodOfDelegate = ((JetMetadataMethodLite) valueRole.Type.GetMethods().Single(x => x.Name == "Invoke")).Method;

      // Maps generic parameters to concrete arguments for both the delegate type and the target
      // type, so signatures are compared after substitution.
      var substitutionsForDelegate = MetadataUtil.GetSubstitutionDictionary((IMetadataClassType) jetValueRole.MetadataType);
      var substitutionsForTarget = MetadataUtil.GetSubstitutionDictionary((IMetadataClassType) ((JetMetadataTypeLite) target.Type).MetadataType);
      var methodsMatchingDelegateSignature = target.Type.GetMethods().ToArray().Where(
        x => DotNetCompilerNamingUtil.IsCompilerGeneratedMemberName(x.Name) && Matches(((JetMetadataMethodLite)x).Method, invokeMethodOfDelegate, substitutionsForDelegate, substitutionsForTarget)
      ).ToArray();
      // Zero matches, or several lambdas with the same signature, give null.
      if (methodsMatchingDelegateSignature.Length != 1)
        return null;
      return methodsMatchingDelegateSignature.Single();
    }

    private static bool Matches(IMetadataMethod candidate, IMetadataMethod invokeMethodOfDelegate,
      IDictionary<IMetadataTypeParameter, IMetadataType> substitutionsForDelegate,
      IDictionary<IMetadataTypeParameter, IMetadataType> substitutionsForTarget)
    {
      // For example, a Func<int, bool> gives Invoke(int) returning bool, so a compiler-named
      // candidate bool M(int) passes. A two-parameter candidate fails at this count check.
      if (invokeMethodOfDelegate.Parameters.Length != candidate.Parameters.Length)
        return false;
      if (!MetadataTypeEx.IsEqualTo(MetadataTypeUtil.SubstituteGenericArguments(invokeMethodOfDelegate.ReturnValue.Type, substitutionsForDelegate),
            MetadataTypeUtil.SubstituteGenericArguments(candidate.ReturnValue.Type, substitutionsForTarget)))
        return false;
      for (var i = 0; i < invokeMethodOfDelegate.Parameters.Length; i++)
      {
        if (!MetadataTypeEx.IsEqualTo(MetadataTypeUtil.SubstituteGenericArguments(invokeMethodOfDelegate.Parameters[i].Type, substitutionsForDelegate),
              MetadataTypeUtil.SubstituteGenericArguments(candidate.Parameters[i].Type, substitutionsForTarget)))
          return false;
      }
      return true;
    }

    [NotNull]
    public static IMetadataMethodLite ReturnMoveNextIfAsyncLambda([NotNull] IMetadataMethodLite methodAsMetadata)
    {
      // A method without AsyncStateMachineAttribute is returned unchanged.
      if (!methodAsMetadata.HasCustomAttribute(typeof(AsyncStateMachineAttribute).FullName))
        return methodAsMetadata;
      // Reads the attribute's single constructor argument as the state machine type. This throws
      // if the attribute is not unique, or if the argument is not a type.
      var stateMachine =
        methodAsMetadata.CustomAttributes.SingleOrDefault(x => x.UsedConstructor?.DeclaringType.FullName.Equals(typeof(AsyncStateMachineAttribute).FullName, StringComparison.Ordinal) ?? false)
          .NotNull("Can't get AsyncStateMachineAttribute").ConstructorArguments.Single().Value as IMetadataTypeLite
        ?? throw new InvalidOperationException("AsyncStateMachineAttribute is expected to have Type of state machine as first parameter");
      // Throws unless the state machine type has exactly one MoveNext; SingleOrDefault also throws
      // when there are several.
      var methodToDebug = stateMachine.GetMethods().SingleOrDefault(x => x.Name == "MoveNext") 
                          ?? throw new InvalidOperationException("Unable to find \"MoveNext\" method on AsyncStateMachine");
      return methodToDebug;
    }

    /// <summary>
    /// Fetches the delegate subscribers from a delegate variable (multicast delegates can have more than one subscribers).
    /// </summary>
    /// <typeparam name="TValue">Type of the expression for the variable referenced by the value role</typeparam>
    /// <param name="valueRole">The value role providing the delegate value</param>
    /// <param name="nameOfDelegatesField">Name of the field that contains subscribers</param>
    /// <param name="options">Options specifying how the subscribers will be evaluated</param>
    public static IEnumerable<IDelegateValueRole<TValue>> GetSubscribers<TValue>(this IDelegateValueRole<TValue>         valueRole,
                                                                                 string                                   nameOfDelegatesField,
                                                                                 IValueFetchOptions options)
      where TValue : class
    {
      var currentTargetsFieldRef = valueRole.GetInstanceFieldReference(nameOfDelegatesField, throwIfAbsent: true);
      // A null invocation-list field means a single-cast delegate, so the delegate itself is its
      // only subscriber.
      if (currentTargetsFieldRef.IsNull(options))
      {
        yield return valueRole;
        yield break;
      }

      var invocationList = currentTargetsFieldRef.AsArray(options);

      // Walks the first dimension of the invocation array and skips null slots. As an iterator,
      // the work happens only as the caller enumerates.
      for (var i = 0; i < invocationList.Dimensions[0]; i++)
      {
        var invocationElementRef = invocationList.GetElementReference(i);
        if (invocationElementRef.IsNull(options))
          continue;

        yield return invocationElementRef.AsDelegate(options);
      }
    }
  }
}
