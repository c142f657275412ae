using System.Linq;
using Mono.Debugging.Autofac;
using Mono.Debugging.Client;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.DebuggerOptions;
using Mono.Debugging.Evaluation.TypeResolution;

namespace Mono.Debugging.Win32.Evaluation
{
  /// <summary>
  /// Finds the type an identifier of an expression names: a type of the frame's app domain with that
  /// full name, or with that name in the namespaces the expression sees.
  /// </summary>
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class CorEvaluatorTypeResolver : IEvaluatorTypeResolver
  {
    [Injected] public CorDebuggerSession Session { get; protected internal set; }
    [Injected] public CorImportedNamespacesProvider ImportedNamespaces { get; protected internal set; }

    public string Resolve(IStackFrame ctx, IEvaluationOptions options, string identifier, SourceLocation location) =>
      new[] { "" }.Concat(ImportedNamespaces.GetImports(ctx, options))
        .Select(x => Session.TypeUniverse.GetTypeByFullName(ctx, x.Length == 0 ? identifier : x + "." + identifier))
        .FirstOrDefault(x => x != null)?.FullName;
  }
}
