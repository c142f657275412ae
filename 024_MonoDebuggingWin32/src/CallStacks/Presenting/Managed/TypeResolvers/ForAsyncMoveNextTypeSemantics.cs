/*
 * Resolvers that turn generic type parameters into concrete types for call-stack display.
 * ForKickOffTypeResolver and ForOwnerTypeResolver each build a dictionary once, at construction,
 * by resolving another method's type parameters through an existing resolver.
 * FromAsyncStateMachineTypeResolver takes its arguments from a live state machine value's class
 * type. FromFrameTypeResolver uses a stack frame's own substitution. Each maps a lone parameter
 * through its dictionary, or falls back to a reference to the parameter itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains;
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;
using JetBrains.Util;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.Values;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators;
using Mono.Debugging.MetadataLite.JetMetadataLite;
using Mono.Debugging.Win32.Frames;
using Mono.Debugging.Win32.Values;

namespace Mono.Debugging.Win32.CallStacks.Presenting.Managed.TypeResolvers
{
  /// <summary>
  /// Maps the type parameters of a kickoff method and of its declaring types onto types already
  /// resolved for the state machine's MoveNext.
  /// </summary>
  internal class ForKickOffTypeResolver : ITypeResolver
  {
    [NotNull] readonly Dictionary<IMetadataTypeParameter, IMetadataType> myMapping;

    public ForKickOffTypeResolver([NotNull] IMetadataMethod moveNext, [NotNull] IMetadataMethod kickOff,
      [NotNull] ITypeResolver forMoveNextResolver)
    {
      myMapping = CreateMapping(moveNext, kickOff, forMoveNextResolver);
    }

    public IMetadataType Resolve(IMetadataType type)
    {
      return type.SubstituteGenericArguments(myMapping);
    }

    public IMetadataType Resolve(IMetadataTypeParameter typeParameter)
    {
      // An unmapped parameter yields a reference to itself rather than null.
      return myMapping.GetValueOrDefault(typeParameter)
          ?? MetadataTypeFactory.CreateTypeParameterReferenceType(typeParameter);
    }

    [NotNull]
    static Dictionary<IMetadataTypeParameter, IMetadataType> CreateMapping(
      [NotNull] IMetadataMethod moveNext, [NotNull] IMetadataMethod kickOff, [NotNull] ITypeResolver forMoveNextResolver)
    {
      var map = new Dictionary<IMetadataTypeParameter, IMetadataType>();
      // Declaring-type parameters are filled first, then the kickoff method's own.
      ResolveArgumentsForStateMachineAndUp(moveNext, kickOff, forMoveNextResolver, map);
      ResolveArgumentsForMethod(moveNext, kickOff, forMoveNextResolver, map);
      return map;
    }

    static void ResolveArgumentsForStateMachineAndUp(
      [NotNull] IMetadataMethod moveNext, [NotNull] IMetadataMethod kickOff,
      [NotNull] ITypeResolver forMoveNextResolver, [NotNull] Dictionary<IMetadataTypeParameter, IMetadataType> map)
    {
      // Each parameter of the kickoff's declaring type chain resolves through the MoveNext
      // declaring type's parameter at the index the helper supplies.
      kickOff.DeclaringType.SubstituteTypeParametersRecursively(
        index => forMoveNextResolver.Resolve(moveNext.DeclaringType.TypeParameters[index]), map);
    }

    static void ResolveArgumentsForMethod([NotNull] IMetadataMethod moveNextMetadata, [NotNull] IMetadataMethod kickOffMetadata,
      [NotNull] ITypeResolver forMoveNextResolver, [NotNull] IDictionary<IMetadataTypeParameter, IMetadataType> typeMap)
    {
      // Pairs the kickoff method's parameters with the state machine type's trailing parameters,
      // from last to first. For state machine parameters [A, B, C] and kickoff M<X, Y>, this gives
      // Y→C and X→B. The state machine type needs at least as many parameters as the kickoff
      // method.
      var index = moveNextMetadata.DeclaringType.TypeParameters.Length - 1;
      foreach (var typeParameter in kickOffMetadata.TypeParameters.Reverse())
      {
        typeMap[typeParameter] = forMoveNextResolver.Resolve(moveNextMetadata.DeclaringType.TypeParameters[index]);
        index--;
      }
    }
  }

  /// <summary>
  /// Same scheme as ForKickOffTypeResolver, applied between a slave method and its owner. It has a
  /// second rule for method parameters when both share a declaring type.
  /// </summary>
  internal class ForOwnerTypeResolver : ITypeResolver
  {
    [NotNull] readonly Dictionary<IMetadataTypeParameter, IMetadataType> myMapping;

    public ForOwnerTypeResolver([NotNull] IMetadataMethod slave, [NotNull] IMetadataMethod owner, [NotNull] ITypeResolver slaveResolver)
    {
      myMapping = CreateMapping(slave, owner, slaveResolver);
    }

    public IMetadataType Resolve(IMetadataType type)
    {
      return type.SubstituteGenericArguments(myMapping);
    }

    public IMetadataType Resolve(IMetadataTypeParameter typeParameter)
    {
      return myMapping.GetValueOrDefault(typeParameter)
          ?? MetadataTypeFactory.CreateTypeParameterReferenceType(typeParameter);
    }

    [NotNull]
    static Dictionary<IMetadataTypeParameter, IMetadataType> CreateMapping(
      [NotNull] IMetadataMethod slave, [NotNull] IMetadataMethod owner, [NotNull] ITypeResolver slaveResolver)
    {
      var map = new Dictionary<IMetadataTypeParameter, IMetadataType>();
      ResolveArgumentsForOwnerTypeAndUp(owner, slave, slaveResolver, map);
      ResolveArgumentsForMethod(owner, slave, slaveResolver, map);
      return map;
    }

    static void ResolveArgumentsForOwnerTypeAndUp(
      [NotNull] IMetadataMethod owner, [NotNull] IMetadataMethod slave,
      [NotNull] ITypeResolver slaveResolver, [NotNull] Dictionary<IMetadataTypeParameter, IMetadataType> map)
    {
      owner.DeclaringType.SubstituteTypeParametersRecursively(
        index => slaveResolver.Resolve(slave.DeclaringType.TypeParameters[index]), map);
    }

    static void ResolveArgumentsForMethod(
      IMetadataMethod owner, IMetadataMethod slave, ITypeResolver slaveResolver, IDictionary<IMetadataTypeParameter, IMetadataType> map)
    {
      // With a shared declaring type, method parameters pair by position, owner i with slave i, so
      // the slave method needs at least as many.
      if (slave.DeclaringType.Equals(owner.DeclaringType))
      {
        var ownerIndex = 0;
        foreach (var typeParameter in owner.TypeParameters)
        {
          map[typeParameter] = slaveResolver.Resolve(slave.TypeParameters[ownerIndex]);
          ownerIndex++;
        }
      }
      else
      {
        // Otherwise the owner's method parameters take the slave type's trailing parameters from
        // the end. For slave type parameters [T, U1, U2] and owner M<A, B>, this gives B→U2 and
        // A→U1.
        var slaveIndex = slave.DeclaringType.TypeParameters.Length - 1;
        foreach (var typeParameter in owner.TypeParameters.Reverse())
        {
          map[typeParameter] = slaveResolver.Resolve(slave.DeclaringType.TypeParameters[slaveIndex]);
          slaveIndex--;
        }
      }
    }
  }

  internal class FromAsyncStateMachineTypeResolver : ITypeResolver
  {
    [NotNull] readonly Dictionary<IMetadataTypeParameter, IMetadataType> myTypeParameterResolveMap;

    public FromAsyncStateMachineTypeResolver([NotNull] AsyncStateMachineDecorator<ICorValue> stateMachineDecorator)
    {
      var stateMachineType = GetStateMachineType(stateMachineDecorator);
      myTypeParameterResolveMap = new Dictionary<IMetadataTypeParameter, IMetadataType>();
      // Each parameter of the state machine class and its enclosing types maps to the concrete
      // argument at the index the helper supplies.
      stateMachineType.Type.SubstituteTypeParametersRecursively(
        index => stateMachineType.Arguments[index], myTypeParameterResolveMap);
    }

    public IMetadataType Resolve(IMetadataType type)
    {
      return type.SubstituteGenericArguments(myTypeParameterResolveMap);
    }

    public IMetadataType Resolve(IMetadataTypeParameter typeParameter)
    {
      return myTypeParameterResolveMap.GetValueOrDefault(typeParameter)
          ?? MetadataTypeFactory.CreateTypeParameterReferenceType(typeParameter);
    }

    [NotNull]
    static IMetadataClassType GetStateMachineType([NotNull] AsyncStateMachineDecorator<ICorValue> asyncStateMachine)
    {
      // Direct casts: a type that is not a JetMetadataTypeLite wrapping a class type throws
      // InvalidCastException.
      return (IMetadataClassType) ((JetMetadataTypeLite) asyncStateMachine.Type).MetadataType;
    }
  }

  public class FromFrameTypeResolver(IStackFrame<ICorFrame> frame) : ITypeResolver
  {
    /// <summary>
    /// The frame substitution is read once, when the resolver is created.
    /// </summary>
    readonly IDictionary<IMetadataTypeParameter, IMetadataType> myFrameSubstitution =
        frame.PhysicalAdapter.GetFrameSubstitutionRecursive();

    public IMetadataType Resolve(IMetadataType type)
    {
      // With an empty substitution the type is returned unchanged and no transformer is built.
      return myFrameSubstitution.Count == 0
          ? type
          : type.Transform(new SubstitutingTypeTransformer(myFrameSubstitution));
    }

    public IMetadataType Resolve(IMetadataTypeParameter typeParameter)
    {
      return myFrameSubstitution.GetValueSafe(typeParameter)
          ?? MetadataTypeFactory.CreateTypeParameterReferenceType(typeParameter);
    }

    class SubstitutingTypeTransformer([NotNull] IDictionary<IMetadataTypeParameter, IMetadataType> substitutions)
      : CopyingMetadataTypeTransformer
    {
      public override IMetadataType TransformTypeParameterReferenceType(
        IMetadataTypeParameterReferenceType typeParameterReferenceType)
      {
        // A mapped parameter is replaced; an unmapped one stays as the same reference.
        return substitutions.ValueOrDefault(typeParameterReferenceType.TypeParameter)
               ?? typeParameterReferenceType;
      }

      public override IMetadataType TransformClassType(IMetadataClassType classType)
      {
        var typeParameters = classType.Type.TypeParameters;
        // Non-generic class types need no change.
        if (typeParameters.Length == 0)
          return classType;

        // Class types that already carry arguments are left to the base transformer.
        if (classType.Arguments.Length != 0)
          return base.TransformClassType(classType);

        // A generic class type with no arguments gets one argument per type parameter: the frame's
        // type where mapped, otherwise an undecoded type. For example, List`1 with T→int becomes
        // List<int>, and with no entry for T it gets an undecoded argument. Modifiers and the
        // pinned flag are kept.
        var arguments = new IMetadataType[typeParameters.Length];
        for (var i = 0; i < typeParameters.Length; i++)
        {
          var typeParameter = typeParameters[i];
          arguments[i] = substitutions.ValueOrDefault(typeParameter)
                         ?? MetadataTypeFactory.CreateUndecodedType();
        }

        return MetadataTypeFactory.CreateClassType(
            classType.Type, arguments, classType.TypeModifiers, classType.Pinned);
      }
    }
  }
}
