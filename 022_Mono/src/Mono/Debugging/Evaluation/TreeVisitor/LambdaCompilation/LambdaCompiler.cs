/*
 * Turns the lambdas of a debugger expression into delegate values inside the debuggee. The cast
 * compiler and the invocation compiler each work out the delegate type every lambda must have: the
 * cast from its written type, the call by binding it once with Roslyn. Both then hand the lambdas
 * and their type names to CompileLambdas. That builds a source class under a unique name, emits it
 * in memory, loads the bytes into the debuggee and calls each generated method to get its
 * delegate, keyed by the original lambda syntax node. Compile errors come back inside the
 * CompilationResult and are not thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Annotations;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using Mono.Debugging.Backend.Values;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.DebuggerOptions;
using Mono.Debugging.Evaluation.NewGen.Compilation;
using Mono.Debugging.MetadataLite.API;
using Mono.Debugging.MetadataLite.API.Formatting;
using TypeSystem;

namespace Mono.Debugging.Evaluation.TreeVisitor.LambdaCompilation
{
  /// <summary>
  /// Compiles the lambdas of an expression with Roslyn against the debuggee's assemblies, loads the
  /// result into the debuggee and reads each lambda there as a delegate.
  /// </summary>
  internal static class LambdaCompiler
  {
    /// <summary>
    /// Fully qualified names with C# aliases, so the generated source names types the same way
    /// whatever usings it has.
    /// </summary>
    private static readonly TypeFormattingOptions ourTypeNames = new() { FullyQualifiedNames = true, UseTypeAliases = true };

    /// <summary>The C# name of a type of the debuggee, as source code that compiles against it names it.</summary>
    [NotNull]
    public static string GetSourceName([NotNull] IMetadataTypeLite type) => "global::" + type.FormatCSharp(ourTypeNames).Replace('+', '.');

    /// <summary>Builds a class with one static method per lambda that gives the lambda as its delegate type.</summary>
    [NotNull]
    public static CompilationResult<TValue> CompileLambdas<TValue>([NotNull] IStackFrame frame, [NotNull] IEvaluationOptions options,
      [NotNull] IValueServicesFacade<TValue> facade, [NotNull] IRoslynReferencesProvider referencesProvider,
      [NotNull] IImportedNamespacesProvider namespacesProvider, [NotNull] IReadOnlyList<(LambdaExpressionSyntax Lambda, string DelegateType)> lambdas)
      where TValue : class
    {
      // The fresh GUID keeps each compiled class apart from classes loaded earlier into the same
      // debuggee.
      var className = "DebuggerLambdas_" + Guid.NewGuid().ToString("N");
      // The frame's imports plus the evaluation's namespace imports, without duplicates. This lets
      // lambda bodies use the short names the expression itself could use.
      var usings = string.Concat(namespacesProvider.GetImports(frame, options).Concat(options.NamespaceImports).Distinct().Select(x => $"using {x};\n"));
      // Lambda i becomes a static method that returns the lambda as the given delegate type. For x
      // => x > 0 typed Func<int, bool>, this writes public static Func<int, bool> Lambda0() => x
      // => x > 0;
      var members = string.Concat(lambdas.Select((x, i) => $"  public static {x.DelegateType} Lambda{i}() => {x.Lambda};\n"));
      var source = $"{usings}public static class {className}\n{{\n{members}}}\n";

      // Compiled as a library against the references the frame provides.
      var compilation = CSharpCompilation.Create(className, new[] { CSharpSyntaxTree.ParseText(source) }, referencesProvider.GetReferences(frame),
        new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary));
      using var assembly = new MemoryStream();
      var emitted = compilation.Emit(assembly);
      // Error messages are gathered before the success check so they can be returned. Warnings are
      // dropped.
      var errors = emitted.Diagnostics.Where(x => x.Severity == DiagnosticSeverity.Error).Select(x => x.GetMessage()).ToList();
      if (!emitted.Success)
        return new CompilationResult<TValue>(errors, new Dictionary<LambdaExpressionSyntax, TValue>());

      // Only a successful build reaches this point. Its bytes are loaded into the debuggee, and
      // the class is then looked up there by its unique name.
      frame.GetSessionInternal<TValue>().DebuggingHelper.LoadAssembly(frame, assembly.ToArray(), null);
      IReifiedType<TValue> type = frame.GetType(className);
      // A null type means the loaded assembly did not expose the class. This is reported as a
      // single error with no values.
      if (type == null)
        return new CompilationResult<TValue>(new[] { $"The compiled lambdas were not found in the debuggee: {className}" }, new Dictionary<LambdaExpressionSyntax, TValue>());

      var values = new Dictionary<LambdaExpressionSyntax, TValue>();
      for (var i = 0; i < lambdas.Count; i++)
      {
        var name = "Lambda" + i;
        // Each generated method runs in the debuggee. The delegate it returns is stored under the
        // lambda's syntax node, so the evaluator can find it by node.
        values[lambdas[i].Lambda] = type.CallStaticMethod(frame, options, method => method.Name == name);
      }

      return new CompilationResult<TValue>(Array.Empty<string>(), values);
    }

    /// <summary>
    /// Strips parentheses. The final cast throws if what is left is not a lambda, so callers pass
    /// only expressions that IsLambda accepts.
    /// </summary>
    [NotNull]
    public static LambdaExpressionSyntax Unwrap([NotNull] ExpressionSyntax expression) =>
      expression is ParenthesizedExpressionSyntax parenthesized ? Unwrap(parenthesized.Expression) : (LambdaExpressionSyntax)expression;
  }

  /// <summary>Compiles the lambda of a cast to a delegate type, <c>(Func&lt;int, bool&gt;)(x =&gt; x &gt; 0)</c>.</summary>
  internal static class CastExpressionLambdaCompiler<TValue> where TValue : class
  {
    /// <summary>
    /// The delegate type comes from evaluating the cast's type syntax. When that yields no metadata
    /// type, the type text is used as written and left to the generated usings to resolve.
    /// </summary>
    [NotNull]
    public static CompilationResult<TValue> Compile([NotNull] IStackFrame frame, [NotNull] IEvaluationOptions options,
      [NotNull] NRefactoryExpressionEvaluatorVisitor<TValue> visitor, [NotNull] CastExpressionSyntax castExpression,
      [NotNull] IValueServicesFacade<TValue> facade, [NotNull] IRoslynReferencesProvider referencesProvider,
      [NotNull] IImportedNamespacesProvider namespacesProvider)
    {
      var delegateType = castExpression.Type.AcceptVisitorIfNeeded(visitor).AsType?.ReifiedType.MetadataType;
      var typeName = delegateType != null ? LambdaCompiler.GetSourceName(delegateType) : castExpression.Type.ToString();
      return LambdaCompiler.CompileLambdas(frame, options, facade, referencesProvider, namespacesProvider,
        new[] { (LambdaCompiler.Unwrap(castExpression.Expression), typeName) });
    }
  }

  /// <summary>
  /// Compiles the lambdas passed to a call: the call is compiled with the receiver and the other
  /// arguments as parameters of their runtime types, which tells each lambda's delegate type.
  /// </summary>
  internal static class InvocationExpressionLambdaCompiler<TValue> where TValue : class
  {
    /// <summary>
    /// Rewrites the call so that only its lambdas stay as source text. For list.Add(y, x =&gt; x +
    /// 1), with list and y known, the call becomes receiver.Add(argument0, x =&gt; x + 1) inside a
    /// method that takes both as typed parameters.
    /// </summary>
    [NotNull]
    public static CompilationResult<TValue> Compile([NotNull] IStackFrame frame, [NotNull] IEvaluationOptions options,
      [NotNull] NRefactoryExpressionEvaluatorVisitor<TValue> visitor, [NotNull] InvocationExpressionSyntax invocation,
      [NotNull] IValueServicesFacade<TValue> facade, [NotNull] IRoslynReferencesProvider referencesProvider,
      [NotNull] IImportedNamespacesProvider namespacesProvider)
    {
      var parameters = new List<string>();
      var call = new System.Text.StringBuilder();
      if (invocation.Expression is MemberAccessExpressionSyntax memberAccess)
      {
        var receiver = memberAccess.Expression.AcceptVisitorIfNeeded(visitor);
        // A receiver that evaluates with a role becomes a typed parameter. Anything else, such as
        // a type name, is copied as written.
        if (receiver.AsRole is { } role)
        {
          parameters.Add(LambdaCompiler.GetSourceName(role.ReifiedType.MetadataType) + " receiver");
          call.Append("receiver.").Append(memberAccess.Name);
        }
        else
          call.Append(memberAccess);
      }
      else
        call.Append(invocation.Expression);

      var arguments = invocation.ArgumentList.Arguments;
      var lambdaIndexes = new List<int>();
      call.Append('(');
      for (var i = 0; i < arguments.Count; i++)
      {
        if (i > 0) call.Append(", ");
        // Lambda arguments are copied as text and their positions recorded. They get no parameter,
        // so the numbering of argumentN follows the original argument positions.
        if (ExpressionHelper.IsLambda(arguments[i].Expression))
        {
          lambdaIndexes.Add(i);
          call.Append(arguments[i].Expression);
          continue;
        }

        var argumentType = arguments[i].Expression.AcceptVisitorIfNeeded(visitor).AsRole?.ReifiedType.MetadataType;
        // An argument whose runtime type is unknown becomes an object parameter.
        parameters.Add((argumentType != null ? LambdaCompiler.GetSourceName(argumentType) : "object") + " argument" + i);
        call.Append("argument").Append(i);
      }

      call.Append(')');

      // The call is bound once by Roslyn to learn the delegate type each lambda converts to.
      var usings = string.Concat(namespacesProvider.GetImports(frame, options).Concat(options.NamespaceImports).Distinct().Select(x => $"using {x};\n"));
      // Bind is never emitted or loaded; it exists only to be analysed.
      var source = $"{usings}static class Binding {{ static void Bind({string.Join(", ", parameters)}) {{ {call}; }} }}";
      var tree = CSharpSyntaxTree.ParseText(source);
      var compilation = CSharpCompilation.Create("Binding", new[] { tree }, referencesProvider.GetReferences(frame),
        new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary));
      // Any error, whether in the call or in a lambda body, stops here before anything is loaded
      // into the debuggee.
      var errors = compilation.GetDiagnostics().Where(x => x.Severity == DiagnosticSeverity.Error).Select(x => x.GetMessage()).ToList();
      if (errors.Count > 0)
        return new CompilationResult<TValue>(errors, new Dictionary<LambdaExpressionSyntax, TValue>());

      var model = compilation.GetSemanticModel(tree);
      // Arguments of the bound call line up one to one with the original ones, so index i finds
      // the same lambda in both.
      var boundLambdas = tree.GetRoot().DescendantNodes().OfType<InvocationExpressionSyntax>().Single().ArgumentList.Arguments;
      var lambdas = lambdaIndexes
        .Select(i => (LambdaCompiler.Unwrap(arguments[i].Expression),
          model.GetTypeInfo(boundLambdas[i].Expression).ConvertedType.ToDisplayString(SymbolDisplayFormat.FullyQualifiedFormat)))
        .ToList();
      return LambdaCompiler.CompileLambdas(frame, options, facade, referencesProvider, namespacesProvider, lambdas);
    }
  }
}
