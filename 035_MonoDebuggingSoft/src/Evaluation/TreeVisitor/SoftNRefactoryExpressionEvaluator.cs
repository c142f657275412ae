/*
 * Soft-debugger form of the tree-visitor expression evaluator, working on Mono soft debugger
 * values. It adds no behaviour of its own: every dependency is injected and passed unchanged to
 * the base evaluator.
 */
using JetBrains.Util;
using Mono.Debugger.Soft;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.Values;
using Mono.Debugging.Evaluation;
using Mono.Debugging.Evaluation.NewGen.Compilation;
using Mono.Debugging.Evaluation.RuntimeInvocation;
using Mono.Debugging.Evaluation.TreeVisitor;
using Mono.Debugging.Evaluation.TypeResolution;

#nullable enable
namespace Mono.Debugging.Soft.Evaluation.TreeVisitor
{
  [DebuggerSessionComponent(typeof(SoftDebuggerType))]
  public class SoftNRefactoryExpressionEvaluator : NRefactoryExpressionEvaluator<Value>
  {
    /// <summary>
    /// All services reach the base class in the same order they arrive here.
    /// </summary>
    public SoftNRefactoryExpressionEvaluator(
      ILogger logger,
      IEvaluatorTypeResolver typeResolver,
      IValueServicesFacade<Value> facade,
      IImportedNamespacesProvider importedNamespacesProvider,
      IDebuggerMethodResolver methodResolver,
      IRuntimeInvocator<Value> runtimeInvocator,
      IRoslynReferencesProvider roslynReferencesProvider)
      : base(logger, typeResolver, facade, importedNamespacesProvider,
        methodResolver, runtimeInvocator, roslynReferencesProvider)
    {
    }
  }
}
