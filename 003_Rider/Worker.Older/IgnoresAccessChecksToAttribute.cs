namespace System.Runtime.CompilerServices
{
  /// <summary>
  /// Read by the runtime: code of the assembly that carries it may use the non-public types and
  /// members of the named assembly (the SQL tools' assemblies, see DacFx.targets).
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
  internal sealed class IgnoresAccessChecksToAttribute : Attribute
  {
    public IgnoresAccessChecksToAttribute(string assemblyName) => AssemblyName = assemblyName;

    public string AssemblyName { get; }
  }
}
