/*
 * Presents a frame's generic arguments as a group whose children pair each type parameter name
 * with its concrete runtime type. Runtime types come from the frame's physical adapter. Names come
 * from the Roslyn data provider, using the compilation info for the frame. Both lists put type
 * arguments before method arguments and are matched by position. The group has no value text, and
 * each child shows its type formatted as C# and has no children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Evaluation.NewGen.Compilation;
using JetBrains.Annotations;
using JetBrains.Diagnostics;
using JetBrains.Metadata.Utils;
using JetBrains.Util;
using MetadataLite.API;
using MetadataLite.API.Formatting;
using TypeSystem;

namespace Mono.Debugging.Backend.TypeArguments {
  public class TypeVariablesGroupEntity : IValueGroup {
    [NotNull] private readonly IStackFrame myStackFrame;
    [NotNull] private readonly ICompilationInfoProvider myCompilationInfoProvider;

    [NotNull] private readonly ILogger myLogger;
    [NotNull] private readonly IRoslynDataProvider myDataProvider;

    public TypeVariablesGroupEntity([NotNull] IStackFrame stackFrame,
                                    [NotNull] IRoslynDataProvider dataProvider,
                                    [NotNull] ICompilationInfoProvider compilationInfoProvider,
                                    [NotNull] ILogger logger) {
      myStackFrame = stackFrame;
      myCompilationInfoProvider = compilationInfoProvider;
      myLogger = logger;

      myDataProvider = dataProvider;
    }

    public IValueKeyPresentation GetKeyPresentation(IPresentationOptions options, CancellationToken token = default) {
      return new ValueKeyPresentation("Type variables",
                                      ValueOriginKind.TypeVariableGroup);
    }

    public IValuePresentation GetValuePresentation(IPresentationOptions options, CancellationToken token = default) {
      return SimplePresentation.EmptyPresentation;
    }

    /// <summary>
    /// Being an iterator, this method does its lookups, trace logging and count check only on
    /// enumeration, so the count exception is raised then, not when the method is called.
    /// </summary>
    public IEnumerable<IValueEntity> GetChildren(IPresentationOptions options, CancellationToken token = default) {
      var adapter = ((IStackFrameInternal) myStackFrame).PhysicalAdapter;

      var methodInfo = myCompilationInfoProvider.GetFrameInfo(myStackFrame);

      myLogger.Trace()?.Log($"Method: {adapter.Method?.Name}, Containing type: " +
                            $"{adapter.ContainingType?.MetadataType.FullName}");

      var runtimeTypeTypeParameters = adapter.TypeGenericArguments;
      var runtimeMethodTypeParameters = adapter.MethodGenericArguments;
      // Putting type arguments before method arguments fixes the pairing order. For example,
      // Outer<T>.Run<U> called as Outer<int>.Run<string> gives [int, string] here and [T, U] from
      // the compiler, so T maps to int and U to string.
      var allTypeParameters = runtimeTypeTypeParameters.Concat(runtimeMethodTypeParameters)
                                                       .ToArray();

      var typeArguments = myDataProvider.GetTypeArguments(myStackFrame, methodInfo,
                                                          myStackFrame.DebuggerSession.Options.EvaluationOptions);

      var compilerTypeTypeParameterNames = typeArguments.TypeTypeArgs;
      var compilerMethodTypeParameterNames = typeArguments.MethodTypeArgs;
      var allTypeArgumentNames = compilerTypeTypeParameterNames.Concat(compilerMethodTypeParameterNames)
                                                               .ToArray();

      // Tracing runs before the count check, so the per-half counts are logged even when the check
      // then throws.
      TypeArgumentsTrace();

      // Only the totals must match. If the runtime reports 1 type and 1 method argument but the
      // compiler reports 2 and 0, both totals are 2, nothing is thrown, and names are paired by
      // position across the halves; the trace only notes the per-half mismatch.
      if (allTypeParameters.Length != allTypeArgumentNames.Length) {
        throw new InvalidOperationException(
          "Mismatch between the number of type parameters provided by runtime and provided by compiler");
      }

      for (int typeParametersCount = allTypeParameters.Length, i = 0; i < typeParametersCount; i++) {
        var argumentName = allTypeArgumentNames[i];
        var typeParameter = allTypeParameters[i];

        // Only the metadata type of each runtime argument is kept.
        yield return new TypeVariableValueEntity(argumentName, typeParameter.MetadataType);
      }

      // Returns at once unless trace logging is enabled, so the string building and the per-half
      // comparison cost nothing otherwise.
      void TypeArgumentsTrace() {
        if (!myLogger.IsTraceEnabled()) {
          return;
        }

        myLogger.Trace($"Roslyn info: Type argument names: {compilerTypeTypeParameterNames.AggregateString(", ")}, " +
                       $"Method argument names: {compilerMethodTypeParameterNames.AggregateString(", ")}");

        string NamePrinted(IReadOnlyList<IReifiedType> types)
          => $"{types.Select(x => x.MetadataType.FullName).AggregateString(", ")}";

        myLogger.Trace($"Runtime info: Type arguments: {NamePrinted(runtimeTypeTypeParameters)}, " +
                       $"Method arguments: {NamePrinted(runtimeMethodTypeParameters)}");

        MismatchInTypesCountCheck();
      }

      // Logs each half whose runtime and compiler counts differ, without throwing.
      void MismatchInTypesCountCheck() {
        var compilerDescription = adapter.ContainingType?.MetadataType != null
                                    ? "we are in a compiler-generated type"
                                    : "we aren't in a compiler-generated type";

        if (runtimeTypeTypeParameters.Count != compilerTypeTypeParameterNames.Length) {
          myLogger.Trace("Mismatch in the count of type type arguments provided by runtime and compiler. " +
                         compilerDescription);
        }

        if (runtimeMethodTypeParameters.Count != compilerMethodTypeParameterNames.Length) {
          myLogger.Trace(
            "Mismatch in the count of method type arguments provided by runtime and compiler. " +
            compilerDescription);
        }
      }
    }

    public string SimpleName => "Type variables";
    public bool IsTop => false;

    private class TypeVariableValueEntity : ITypeVariableValueEntity {
      public IMetadataTypeLite Type { get; }

      public TypeVariableValueEntity(string key, [NotNull] IMetadataTypeLite type) {
        SimpleName = key;
        Type = type;
      }

      public IValueKeyPresentation GetKeyPresentation(IPresentationOptions options,
                                                      CancellationToken token = default) {
        return new ValueKeyPresentation(SimpleName, ValueOriginKind.TypeVariable);
      }

      public IValuePresentation GetValuePresentation(IPresentationOptions options,
                                                     CancellationToken token = default) {
        // Formatting follows the caller's presentation options, and the NoChildren flag matches
        // the empty child list below.
        var typeString = Type.FormatCSharp(options);
        return SimplePresentation.CreateSuccess(
          PresentationBuilder.New().Default(typeString),
          ValueFlags.NoChildren, 
          Type);
      }

      public IEnumerable<IValueEntity> GetChildren(IPresentationOptions options, CancellationToken token = default) {
        return Array.Empty<IValueEntity>();
      }

      public string SimpleName { get; }
    }
  }
}
