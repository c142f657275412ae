using System.Linq;
using JetBrains.Annotations;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.DebuggerOptions;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.Evaluation.NewGen.Compilation
{
  /// <summary>What an expression of a frame is compiled against: the method the frame runs (null for a frame without one).</summary>
  public sealed record FrameCompilationInfo([CanBeNull] IMetadataMethodLite Method);

  /// <summary>The names the compiler gave the type parameters of a frame's type and method, in declaration order.</summary>
  public sealed record TypeArgumentNames([NotNull] string[] TypeTypeArgs, [NotNull] string[] MethodTypeArgs);

  public interface ICompilationInfoProvider
  {
    [NotNull] FrameCompilationInfo GetFrameInfo([NotNull] IStackFrame frame);
  }

  /// <summary>What the compiler knows of a frame's code.</summary>
  public interface IRoslynDataProvider
  {
    [NotNull] TypeArgumentNames GetTypeArguments([NotNull] IStackFrame frame, [NotNull] FrameCompilationInfo info, [NotNull] EvaluationOptions options);
  }

  /// <summary>Compiles against the method the frame's runtime reports.</summary>
  [DebuggerSessionComponent]
  public sealed class CompilationInfoProvider : ICompilationInfoProvider
  {
    public FrameCompilationInfo GetFrameInfo(IStackFrame frame) => new(((IStackFrameInternal)frame).PhysicalAdapter.Method);
  }

  /// <summary>Reads the type parameter names from metadata, where the compiler recorded them (the generic definitions of the method and its type).</summary>
  [DebuggerSessionComponent]
  public sealed class MetadataTypeArgumentNamesProvider : IRoslynDataProvider
  {
    public TypeArgumentNames GetTypeArguments(IStackFrame frame, FrameCompilationInfo info, EvaluationOptions options)
    {
      var method = info.Method;
      if (method == null)
        return new TypeArgumentNames([], []);
      var typeParameters = method.OwnerType.GetGenericTypeDefinition().GenericArguments;
      var methodParameters = method.IsGenericMethod ? method.GetGenericDefinition().GenericArguments : [];
      return new TypeArgumentNames(typeParameters.Select(x => x.ShortName).ToArray(), methodParameters.Select(x => x.ShortName).ToArray());
    }
  }
}
