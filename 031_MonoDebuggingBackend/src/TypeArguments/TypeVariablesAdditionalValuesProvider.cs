/*
 * Adds a single Type variables group to a frame's locals when three conditions hold: the session
 * option for showing type variables is on, the frame is managed, and its method or containing type
 * has generic arguments at runtime. Names and types are resolved later, when the group's children
 * are enumerated.
 */
using System.Collections.Generic;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Client;
using Mono.Debugging.Evaluation;
using Mono.Debugging.Evaluation.NewGen.Compilation;
using JetBrains.Annotations;
using JetBrains.Diagnostics;
using JetBrains.Util;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values;

namespace Mono.Debugging.Backend.TypeArguments {
  [DebuggerSessionComponent]
  public class TypeVariablesAdditionalValuesProvider : IAdditionalValuesProvider {
    [NotNull] private readonly IRoslynDataProvider myDataProvider;
    [NotNull] private readonly ICompilationInfoProvider myCompilationInfoProvider;

    [NotNull] private readonly ILogger myLogger;

    public TypeVariablesAdditionalValuesProvider([NotNull] IRoslynDataProvider dataProvider,
                                                 [NotNull] ICompilationInfoProvider compilationInfoProvider,
                                                 [NotNull] ILogger logger) {
      myDataProvider = dataProvider;
      myCompilationInfoProvider = compilationInfoProvider;
      myLogger = logger;
    }

    public IEnumerable<IValueEntity> GetAdditionalLocals(IStackFrame frame, JetBrains.Lifetimes.Lifetime lifetime) {
      if (!ShowNode(frame)) {
        yield break;
      }
      yield return new TypeVariablesGroupEntity(frame, myDataProvider, myCompilationInfoProvider, myLogger);
    }

    /// <summary>
    /// The frame must be an IStackFrameInternal, or the cast throws. For example, a non-generic
    /// method in a non-generic class has zero of both counts and gets no group.
    /// </summary>
    private static bool ShowNode([NotNull] IStackFrame frame) {
      if (!frame.DebuggerSession.Options.EvaluationOptions.ShowTypeVariables ||
          frame.Properties.FrameKind == StackFrameKind.NativeFrame) {
        return false;
      }

      var adapter = ((IStackFrameInternal) frame).PhysicalAdapter;
      return adapter.TypeGenericArguments.Count > 0 || adapter.MethodGenericArguments.Count > 0;
    }
  }
}
