/*
 * Binds the generic NRefactory expression evaluator to ICorValue and registers it as a session
 * component for the Cor debugger type; all evaluation behavior comes from the base class.
 */
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.Values;
using Mono.Debugging.Evaluation;
using Mono.Debugging.Evaluation.NewGen.Compilation;
using Mono.Debugging.Evaluation.RuntimeInvocation;
using Mono.Debugging.Evaluation.TreeVisitor;
using Mono.Debugging.Evaluation.TypeResolution;
using JetBrains.Util;

namespace Mono.Debugging.Win32.Evaluation.TreeVisitor;

[DebuggerSessionComponent(typeof(CorDebuggerType))]
public class CorNRefactoryExpressionEvaluator : NRefactoryExpressionEvaluator<ICorValue>, IExpressionEvaluator<ICorValue>
{
  /// <summary>
  /// Every dependency (type and method resolution, imported namespaces, runtime invocation and
  /// Roslyn references) is passed unchanged to the base constructor.
  /// </summary>
  public CorNRefactoryExpressionEvaluator(ILogger logger,
    IEvaluatorTypeResolver typeResolver,
    IValueServicesFacade<ICorValue> facade,
    IImportedNamespacesProvider importedNamespacesProvider,
    IDebuggerMethodResolver methodResolver,
    IRuntimeInvocator<ICorValue> runtimeInvocator,
    IRoslynReferencesProvider roslynReferencesProvider) :
    base(logger, typeResolver, facade, importedNamespacesProvider, methodResolver,
      runtimeInvocator, roslynReferencesProvider)
  {
  }
}
