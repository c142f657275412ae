/*
 * Evaluates C# expression text against a paused stack frame. Evaluate parses the text with Roslyn
 * and stops at the first syntax error, before any of the debuggee's values are touched. It then
 * builds a new visitor for the call, giving it the frame, the options and the injected services,
 * and lets that visitor walk the syntax tree. The walk's result is accepted only when it carries a
 * value reference. Apart from that per-call visitor, the evaluator keeps no state between calls.
 */
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Util;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Mono.Debugging.Backend.Values;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.DebuggerOptions;
using Mono.Debugging.Evaluation.NewGen.Compilation;
using Mono.Debugging.Evaluation.RuntimeInvocation;
using Mono.Debugging.Evaluation.TypeResolution;

namespace Mono.Debugging.Evaluation.TreeVisitor
{
  /// <summary>
  /// Evaluates a C# expression in a paused frame: Roslyn parses it, and its syntax tree is walked,
  /// reading and writing the debuggee's values and calling its methods as the tree asks.
  /// </summary>
  public class NRefactoryExpressionEvaluator<TValue> : IExpressionEvaluator<TValue> where TValue : class
  {
    private readonly ILogger myLogger;
    private readonly IEvaluatorTypeResolver myTypeResolver;
    private readonly IValueServicesFacade<TValue> myFacade;
    private readonly IImportedNamespacesProvider myImportedNamespacesProvider;
    private readonly IDebuggerMethodResolver myMethodResolver;
    private readonly IRuntimeInvocator<TValue> myRuntimeInvocator;
    private readonly IRoslynReferencesProvider myRoslynReferencesProvider;

    public NRefactoryExpressionEvaluator([NotNull] ILogger logger, [NotNull] IEvaluatorTypeResolver typeResolver,
      [NotNull] IValueServicesFacade<TValue> facade, [NotNull] IImportedNamespacesProvider importedNamespacesProvider,
      [NotNull] IDebuggerMethodResolver methodResolver, [NotNull] IRuntimeInvocator<TValue> runtimeInvocator,
      [NotNull] IRoslynReferencesProvider roslynReferencesProvider)
    {
      myLogger = logger;
      myTypeResolver = typeResolver;
      myFacade = facade;
      myImportedNamespacesProvider = importedNamespacesProvider;
      myMethodResolver = methodResolver;
      myRuntimeInvocator = runtimeInvocator;
      myRoslynReferencesProvider = roslynReferencesProvider;
    }

    /// <summary>The expression's value; an evaluation error for text that is no expression or names no value (a type, a namespace).</summary>
    public IValueReference<TValue> Evaluate(IStackFrame frame, string expression, IEvaluationOptions options)
    {
      var syntax = SyntaxFactory.ParseExpression(expression);
      // Warnings are ignored. Only the first diagnostic of Error severity is reported, and its
      // message becomes the whole error text.
      var error = syntax.GetDiagnostics().FirstOrDefault(x => x.Severity == DiagnosticSeverity.Error);
      if (error != null)
        throw new EvaluatorException("{0}", error.GetMessage());

      myLogger.Trace($"Evaluating '{expression}'");
      // The visitor is created per call, so the frame and options of one evaluation never leak
      // into another.
      var visitor = new NRefactoryExpressionEvaluatorVisitor<TValue>(frame, options, myFacade, myImportedNamespacesProvider, myMethodResolver,
        myRuntimeInvocator, myRoslynReferencesProvider);
      var result = syntax.AcceptVisitorIfNeeded(visitor);
      // If the result has no role, or its role has no reference (as with a type or namespace
      // name), the evaluation fails with an error naming the expression.
      return result.AsRole?.Reference ?? throw new EvaluatorException("'{0}' is not a value", expression);
    }
  }
}
