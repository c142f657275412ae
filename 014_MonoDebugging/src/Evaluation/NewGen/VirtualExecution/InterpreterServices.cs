using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Lifetimes;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterStackValues;
using Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterStackValues.Interfaces;

namespace Mono.Debugging.Evaluation.NewGen.VirtualExecution
{
  /// <summary>What the interpreter needs of the process it evaluates in.</summary>
  public interface IInterpreterContext
  {
    /// <summary>The size of the debuggee's pointers (4 or 8).</summary>
    int PointerSize { get; }

    /// <summary>The types of the debuggee's core library.</summary>
    [NotNull] IInterpreterKnownTypesProvider KnownTypesProvider { get; }

    /// <summary>Reads a range of elements of an array that lives in the debuggee, in one go.</summary>
    [NotNull] IInterpreterStackValue[] GetSZArrayElements([NotNull] RealSZArrayBase array, int start, int length, Lifetime lifetime);
  }

  /// <summary>The debuggee core library's types, by kind or by name.</summary>
  public interface IInterpreterKnownTypesProvider
  {
    /// <summary>The core library type of a primitive kind (or string, object).</summary>
    [NotNull] IMetadataType GetKnownType(ElementType elementType);

    /// <summary>A core library type by its full name; null when it has none.</summary>
    [CanBeNull] IMetadataClassType GetKnownType([NotNull] string fullName);
  }

  /// <summary>Known types read from a core library assembly.</summary>
  public sealed class MetadataKnownTypesProvider : IInterpreterKnownTypesProvider
  {
    private readonly IMetadataAssembly myCorLib;

    public MetadataKnownTypesProvider([NotNull] IMetadataAssembly corLib) => myCorLib = corLib;

    public IMetadataType GetKnownType(ElementType elementType) => GetKnownType(elementType switch
    {
      ElementType.Void => "System.Void", ElementType.Boolean => "System.Boolean", ElementType.Char => "System.Char",
      ElementType.I1 => "System.SByte", ElementType.U1 => "System.Byte", ElementType.I2 => "System.Int16",
      ElementType.U2 => "System.UInt16", ElementType.I4 => "System.Int32", ElementType.U4 => "System.UInt32",
      ElementType.I8 => "System.Int64", ElementType.U8 => "System.UInt64", ElementType.R4 => "System.Single",
      ElementType.R8 => "System.Double", ElementType.I => "System.IntPtr", ElementType.U => "System.UIntPtr",
      ElementType.String => "System.String", ElementType.Object => "System.Object",
      _ => throw new ArgumentOutOfRangeException(nameof(elementType), elementType, "Not a type of its own")
    }) ?? throw new InvalidOperationException($"The core library has no type for {elementType}");

    public IMetadataClassType GetKnownType(string fullName) =>
      myCorLib.GetTypeInfoFromQualifiedName(fullName, true)?.ToClassType();
  }

  /// <summary>The static fields the interpreted code used, and which types' static constructors it ran; shared by nested interpretations.</summary>
  public sealed class InterpreterStaticMembersHolder
  {
    private readonly Dictionary<string, IInterpreterStackValue> myFields = new();
    private readonly HashSet<string> myInitializedTypes = new();

    [NotNull]
    public IInterpreterStackValue GetField([NotNull] FieldSpecification field) =>
      myFields.TryGetValue(KeyOf(field), out var value) ? value : field.Field.Type.SubstituteGenericArguments(field.OwnerType).CreateDefaultValue();

    public void SetField([NotNull] FieldSpecification field, [NotNull] IInterpreterStackValue value) => myFields[KeyOf(field)] = value;

    /// <summary>Marks the type initialized; false when it was already.</summary>
    public bool MarkInitialized([NotNull] IMetadataClassType type) => myInitializedTypes.Add(type.FullName);

    private static string KeyOf(FieldSpecification field) => field.OwnerType.FullName + "::" + field.Field.Name;
  }

  /// <summary>Counts what an interpretation does and stops one that runs too long.</summary>
  public sealed class InterpreterDiagnostics
  {
    public InterpreterDiagnostics(long maxInstructions = 10_000_000) => MaxInstructions = maxInstructions;

    public long MaxInstructions { get; }

    public long ExecutedInstructions { get; private set; }

    public void OnInstruction()
    {
      if (++ExecutedInstructions > MaxInstructions)
        throw new InterpreterException($"The evaluation was stopped after {MaxInstructions} instructions");
    }
  }

  public static class ILCodeInterpreterUtils
  {
    /// <summary>Stops a long loop of the interpreter when the evaluation's lifetime ended (checked every 256 iterations).</summary>
    public static void CheckLifetimeInLoop(int iteration, Lifetime lifetime)
    {
      if ((iteration & 0xFF) == 0 && !lifetime.IsAlive)
        throw new OperationCanceledException("The evaluation was cancelled");
    }
  }
}
