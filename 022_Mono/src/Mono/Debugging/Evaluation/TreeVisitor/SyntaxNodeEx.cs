/*
 * Maps Roslyn syntax to debuggee types and cached visitor results for the expression evaluator.
 * AcceptVisitorIfNeeded visits an expression only when the visitor has no cached result for it.
 * Type syntax is turned into a CLR name and looked up in the frame's app domain: keywords become
 * System names, generics take the backtick-arity form and nested types are joined with '+'. A name
 * that fails as written is retried with the full name from the session's type resolver. Type
 * arguments are resolved first, and any one that fails makes the whole type null.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using Mono.Debugging.Client;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Evaluation.TypeResolution;
using TypeSystem;

namespace Mono.Debugging.Evaluation.TreeVisitor
{
  internal static class SyntaxNodeEx
  {
    /// <summary>The result of the expression: taken from the visitor's cache when it has it, visited and cached otherwise.</summary>
    [NotNull]
    public static NRefactoryExpressionEvaluatorVisitor<TValue>.TreeVisitorResult AcceptVisitorIfNeeded<TValue>(
      [NotNull] this ExpressionSyntax expression, [NotNull] NRefactoryExpressionEvaluatorVisitor<TValue> visitor) where TValue : class
    {
      // A hit returns the stored result without visiting again, so a sub-expression met twice is
      // evaluated once for as long as the cache holds it.
      if (visitor.TryGetValueFromCache(expression, out var cached))
        return cached;
      var result = expression.Accept(visitor);
      // Stored only after Accept returns, so a visit that throws leaves nothing cached.
      visitor.AddOrUpdateValueToCache(expression, result);
      return result;
    }

    /// <summary>The type the syntax names in the frame's app domain; null when there is none.</summary>
    [CanBeNull]
    public static IReifiedType<TValue> Resolve<TValue>([NotNull] this TypeSyntax type, [NotNull] IStackFrame frame) where TValue : class
    {
      switch (type)
      {
        case PredefinedTypeSyntax predefined:
          // Keywords map to System names, so int gives System.Int32.
          return frame.GetType(GetPredefinedTypeName(predefined.Keyword.Kind()));
        case NullableTypeSyntax nullable:
          // For int?, int is resolved first and System.Nullable`1 is closed over it; an element
          // type that does not resolve gives null.
          return nullable.ElementType.Resolve<TValue>(frame) is { } underlying ? frame.GetType("System.Nullable`1", underlying) : null;
        case ArrayTypeSyntax array:
        {
          var element = array.ElementType.Resolve<TValue>(frame);
          if (element == null) return null;
          var metadataType = element.MetadataType;
          // Each rank specifier wraps the name in turn: int[,] gives System.Int32[,] (one comma
          // for rank 2), and int[][] gives System.Int32[] and then System.Int32[][].
          foreach (var rank in array.RankSpecifiers)
            metadataType = frame.GetType(metadataType.FullName + "[" + new string(',', rank.Rank - 1) + "]")?.MetadataType;
          return metadataType == null ? null : (IReifiedType<TValue>)frame.DebuggerSession.TypeUniverse.GetReifiedType(frame.GetAppDomainId(), metadataType);
        }
        case AliasQualifiedNameSyntax aliasQualified:
          // The alias part, as in global::, is dropped and only the name after it is resolved.
          return aliasQualified.Name.Resolve<TValue>(frame);
        default:
        {
          var name = GetName(type, frame, out var arguments);
          if (name == null || arguments.Any(x => x == null))
            return null;
          // The name as written is tried first; on a miss the type resolver may supply a full
          // name, so List`1 can come back as System.Collections.Generic.List`1, which is looked up
          // with the same arguments.
          return frame.GetType(name, arguments.ToArray()) ?? (GetFullName<TValue>(frame, name) is { } fullName ? frame.GetType(fullName, arguments.ToArray()) : null);
        }
      }
    }

    /// <summary>The full name of the type that a name names in the namespaces the frame's expressions see, as the session's type resolver finds it.</summary>
    [CanBeNull]
    private static string GetFullName<TValue>([NotNull] IStackFrame frame, [NotNull] string name) where TValue : class =>
      ((DebuggerSession<TValue>)frame.DebuggerSession).GetComponent<IEvaluatorTypeResolver>().Resolve(frame, frame.DebuggerSession.EvaluationOptions, name, null);

    /// <summary>The CLR name of the simple or generic name (<c>List`1</c>), with its type arguments resolved.</summary>
    [NotNull]
    public static string Resolve<TValue>([NotNull] this SimpleNameSyntax name, [NotNull] IStackFrame frame, out List<IReifiedType> arguments)
      where TValue : class
    {
      // Always a fresh list, empty for a non-generic name; an entry is null where its type
      // argument does not resolve.
      arguments = new List<IReifiedType>();
      if (name is not GenericNameSyntax generic || generic.TypeArgumentList.Arguments.Count == 0)
        return name.Identifier.Text;
      foreach (var argument in generic.TypeArgumentList.Arguments)
        arguments.Add(argument.Resolve<TValue>(frame));
      // The arity suffix counts the arguments, so Dictionary<string, int> gives Dictionary`2.
      return generic.Identifier.Text + "`" + generic.TypeArgumentList.Arguments.Count;
    }

    /// <summary>
    /// Builds the CLR name of an identifier, generic or dotted name and collects the type arguments
    /// of every part from left to right; null for any other syntax or when a part gives null.
    /// </summary>
    [CanBeNull]
    private static string GetName(TypeSyntax type, IStackFrame frame, out List<IReifiedType> arguments)
    {
      arguments = new List<IReifiedType>();
      switch (type)
      {
        case QualifiedNameSyntax qualified:
        {
          var left = GetName(qualified.Left, frame, out var leftArguments);
          var right = GetName(qualified.Right, frame, out var rightArguments);
          arguments.AddRange(leftArguments);
          arguments.AddRange(rightArguments);
          // A left part that has type arguments is a generic type, so the right part is joined as
          // a nested type with '+': Outer<int>.Inner gives Outer`1+Inner with [System.Int32],
          // while System.Text stays System.Text.
          return left == null || right == null ? null : left + (leftArguments.Count > 0 ? "+" : ".") + right;
        }
        case GenericNameSyntax generic:
          foreach (var argument in generic.TypeArgumentList.Arguments)
            arguments.Add(ResolveUntyped(argument, frame));
          return generic.Identifier.Text + "`" + generic.TypeArgumentList.Arguments.Count;
        case IdentifierNameSyntax identifier:
          return identifier.Identifier.Text;
        default:
          return null;
      }
    }

    /// <summary>
    /// Resolves a type argument without TValue: keywords are mapped and names go through GetName,
    /// with no full-name fallback. Array, nullable and alias-qualified arguments give null, and
    /// Resolve's default branch then returns null for the whole type.
    /// </summary>
    private static IReifiedType ResolveUntyped(TypeSyntax type, IStackFrame frame) =>
      type is PredefinedTypeSyntax predefined
        ? (IReifiedType)frame.GetType(GetPredefinedTypeName(predefined.Keyword.Kind()))
        : GetName(type, frame, out var arguments) is { } name ? (IReifiedType)frame.GetType(name, arguments.ToArray()) : null;

    /// <summary>
    /// Any keyword not listed maps to System.Object.
    /// </summary>
    private static string GetPredefinedTypeName(SyntaxKind keyword) => keyword switch
    {
      SyntaxKind.BoolKeyword => "System.Boolean",
      SyntaxKind.ByteKeyword => "System.Byte",
      SyntaxKind.SByteKeyword => "System.SByte",
      SyntaxKind.ShortKeyword => "System.Int16",
      SyntaxKind.UShortKeyword => "System.UInt16",
      SyntaxKind.IntKeyword => "System.Int32",
      SyntaxKind.UIntKeyword => "System.UInt32",
      SyntaxKind.LongKeyword => "System.Int64",
      SyntaxKind.ULongKeyword => "System.UInt64",
      SyntaxKind.FloatKeyword => "System.Single",
      SyntaxKind.DoubleKeyword => "System.Double",
      SyntaxKind.DecimalKeyword => "System.Decimal",
      SyntaxKind.CharKeyword => "System.Char",
      SyntaxKind.StringKeyword => "System.String",
      SyntaxKind.ObjectKeyword => "System.Object",
      SyntaxKind.VoidKeyword => "System.Void",
      _ => "System.Object"
    };
  }
}
