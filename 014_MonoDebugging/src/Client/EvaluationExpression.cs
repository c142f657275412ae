/*
 * Bundles an expression to evaluate with the imports and extra assemblies that go with it. Plain
 * strings convert implicitly into an instance that has no imports and no assemblies.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Util;

namespace Mono.Debugging.Client;

public class EvaluationExpression
{
  public EvaluationExpression([NotNull] string expression,
                              [CanBeNull] IReadOnlyList<string> importsList,
                              [CanBeNull] IReadOnlyList<ExtraAssemblyInfo> assemblyInfos)
  {
    Expression = expression;
    // Null lists are replaced with shared empty lists, so ImportsList and AssemblyInfos are never
    // null and callers can enumerate them without checks.
    ImportsList = importsList ?? EmptyList<string>.Instance;
    AssemblyInfos = assemblyInfos ?? EmptyList<ExtraAssemblyInfo>.Instance;
  }

  public string Expression { get; }

  [NotNull]
  public IReadOnlyList<string> ImportsList { get; }

  [NotNull]
  public IReadOnlyList<ExtraAssemblyInfo> AssemblyInfos { get; }

  /// <summary>
  /// Makes a bare string usable wherever an EvaluationExpression is expected, for example
  /// evaluating "x + 1" with no imports.
  /// </summary>
  public static implicit operator EvaluationExpression(string expression) =>
    new (expression, EmptyList<string>.Instance, EmptyList<ExtraAssemblyInfo>.Instance);

  public override string ToString() =>
    $"{Expression} (Imports: [{string.Join(", ", ImportsList)}], Assemblies: [{string.Join(", ", AssemblyInfos)}])";
}
