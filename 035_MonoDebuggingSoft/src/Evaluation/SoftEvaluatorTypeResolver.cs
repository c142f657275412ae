using System.Linq;
using Mono.Debugging.Autofac;
using Mono.Debugging.Client;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.DebuggerOptions;
using Mono.Debugging.Evaluation.TypeResolution;
using Mono.Debugging.Soft.CallStacks;
using Mono.Debugging.Soft.TypeSystem;

namespace Mono.Debugging.Soft.Evaluation
{
  /// <summary>
  /// Finds the type an identifier of an expression names: a loaded type of the frame's domain with
  /// that full name, or with that name in one of the namespaces the expression sees.
  /// </summary>
  [DebuggerSessionComponent(typeof(SoftDebuggerType))]
  public class SoftEvaluatorTypeResolver : IEvaluatorTypeResolver
  {
    [Injected] public SoftTypeUniverse TypeUniverse { get; protected internal set; }
    [Injected] public SoftImportedNamespacesProvider ImportedNamespaces { get; protected internal set; }

    public string Resolve(IStackFrame ctx, IEvaluationOptions options, string identifier, SourceLocation location)
    {
      var frame = ctx.GetSoftFrame();
      var namespaces = new[] { "" }.Concat(ImportedNamespaces.GetImports(ctx, options));
      return namespaces.Select(x => TypeUniverse.FindType(frame.Domain, x.Length == 0 ? identifier : x + "." + identifier)).FirstOrDefault(x => x != null)?.FullName;
    }
  }
}
