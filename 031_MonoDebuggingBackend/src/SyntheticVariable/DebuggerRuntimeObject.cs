/*
 * Immutable pair of an assembly-qualified type name and a variable name, with getters annotated as
 * never returning null.
 */
using JetBrains.Annotations;

namespace Mono.Debugging.Backend.SyntheticVariable {
  public readonly struct DebuggerRuntimeObject {
    public DebuggerRuntimeObject(string assemblyQualifiedName, string variableName) {
      AssemblyQualifiedName = assemblyQualifiedName;
      VariableName = variableName;
    }

    public string AssemblyQualifiedName { [NotNull] get; }
    public string VariableName { [NotNull] get; }
  }
}
