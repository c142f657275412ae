using System.Collections.Generic;
using System.Linq;
using Debugger.Common.ManagedSymbols;
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Metadata.Access;
using JetBrains.Metadata.IL;
using JetBrains.Metadata.Reader.API;
using JetBrains.Util;
using Mono.Debugging.Autofac;
using Mono.Debugging.Utils;
using Mono.Debugging.Win32.Utils;

namespace Mono.Debugging.Win32.Steppers.Impl
{
  /// <summary>The calls of the line of a method's IL offset: the call instructions of its sequence point, with the methods they name.</summary>
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class CorSmartStepIntoProvider
  {
    private readonly CorDebuggerSession mySession;

    public CorSmartStepIntoProvider([NotNull] CorDebuggerSession session) => mySession = session;

    /// <summary>The calls of the sequence point that holds the offset, in IL order; null without the method's symbols or such a point.</summary>
    [CanBeNull]
    public List<SmartStepIntoElement> GetSmartStepIntoElements([NotNull] ICorDebugFunction function, [CanBeNull] IManagedSymbolMethod method, uint ilOffset)
    {
      var points = method?.SequencePoints.Where(x => !x.IsHidden).OrderBy(x => x.Offset).ToList();
      var point = points?.LastOrDefault(x => x.Offset <= ilOffset);
      if (point == null)
        return null;
      var end = points.FirstOrDefault(x => x.Offset > point.Offset)?.Offset is { } next ? (uint)next : uint.MaxValue;
      var metadata = mySession.GetMetadataForModule(function.GetModule());
      var elements = new List<SmartStepIntoElement>();
      foreach (var instruction in function.EnumerateILInstructions((uint)point.Offset, end))
      {
        if (instruction.Code.Value is not (OpcodeValue.Call or OpcodeValue.Callvirt or OpcodeValue.Newobj))
          continue;
        var called = metadata?.GetMethodFromToken((MetadataToken)instruction.Operand)?.Method;
        if (called == null)
          continue;
        var name = called.Name == ".ctor" ? called.DeclaringType.TypeName.Split('`')[0] : called.Name;
        elements.Add(new SmartStepIntoElement((uint)instruction.Offset, name));
      }

      return elements;
    }

    /// <summary>The context the tokens of the method's body decode in; one without generic parameters when the method cannot be read.</summary>
    [NotNull]
    public static TypeDecodeContext GetDecodeContext([CanBeNull] IMetadataAssemblyInternals metadata, MetadataToken methodToken, [NotNull] ILogger logger)
    {
      var method = metadata?.GetMethodFromToken(methodToken)?.Method;
      if (method == null)
        logger.Warn($"Can't read the method {methodToken.Value:X8}: its calls decode without its generic parameters");
      return new TypeDecodeContext(method);
    }
  }
}
