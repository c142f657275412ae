/*
 * Immutable value holding a type name, a method name and a parameter list; it can be deconstructed
 * into those three parts and prints as Type.Method(params).
 */
using System.Collections.Generic;
using JetBrains.Util;

namespace Mono.Debugging.HotReload
{
  public readonly struct EntryPoint
  {
    public string TypeName { get; }
    public string MethodName { get; }
    public IReadOnlyList<string> Parameters { get; }

    public EntryPoint(string typeName, string methodName, IReadOnlyList<string> parameters)
    {
      TypeName = typeName;
      MethodName = methodName;
      Parameters = parameters;
    }

    public void Deconstruct(out string typeName, out string methodName, out IReadOnlyList<string> parameters)
    {
      typeName = TypeName;
      methodName = MethodName;
      parameters = Parameters;
    }

    public override string ToString()
    {
      // Parameters are joined with a comma and a space, so type Foo, method Run and parameters a,
      // b print as Foo.Run(a, b).
      return $"{TypeName}.{MethodName}({StringUtil.Join(Parameters, ", ")})";
    }
  }
}
