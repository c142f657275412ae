// Stand-in for what the IDE's build of the soft-debugger client library adds to the library as
// Debian ships it: the type of any value (Debian's gives it only to objects and structs).
namespace Mono.Debugger.Soft
{
  public static class ValueEx
  {
    extension(Value value)
    {
      /// <summary>The value's type in the debuggee; null for the null reference.</summary>
      public TypeMirror Type => value switch
      {
        ObjectMirror objectMirror => objectMirror.Type,
        StructMirror structMirror => structMirror.Type,
        PrimitiveValue { Value: { } primitive } => value.VirtualMachine.RootDomain.GetCorrespondingType(primitive.GetType()),
        _ => null
      };
    }
  }
}
