using System;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;

namespace Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterStackValues.Interfaces
{
  public static class IInterpreterStackValueEx
  {
    /// <summary>
    /// The interpreted counterpart of an exception the debugger's own code threw while emulating a
    /// method: an object of the runtime's exception type of the same name (or System.Exception
    /// when the debuggee's core library has none), carrying its message when asked to.
    /// </summary>
    [NotNull]
    public static ThrownExceptionStackValue CreateInterpreterThrownException([NotNull] Exception exception,
      [NotNull] IInterpreterKnownTypesProvider knownTypes, bool withMessage = true)
    {
      var type = knownTypes.GetKnownType(exception.GetType().FullName) ?? knownTypes.GetKnownType(typeof(Exception).FullName);
      var exceptionObject = new ObjectStackValue(type, false);
      if (withMessage && FindField(type, "_message") is { } messageField)
        exceptionObject.SetField(messageField, new StringStackValue(exception.Message, knownTypes.GetKnownType(ElementType.String)));
      return new ThrownExceptionStackValue(exceptionObject, exception);
    }

    [CanBeNull]
    private static FieldSpecification FindField(IMetadataClassType type, string name)
    {
      for (var current = type; current != null && current.Type.IsResolved; current = current.Type.Base)
      {
        var field = current.Type.GetFields().FirstOrDefault(x => x.Name == name && !x.IsStatic);
        if (field != null)
          return new FieldSpecification(field, current);
      }

      return null;
    }
  }
}
