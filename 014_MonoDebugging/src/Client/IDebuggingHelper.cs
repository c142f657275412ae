using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values.Render;
using TypeSystem;

namespace Mono.Debugging.Client
{
  /// <summary>Runs the debugger's own helpers in the debuggee: loading assemblies and making type objects.</summary>
  public interface IDebuggingHelper<TValue> where TValue : class
  {
    /// <summary>Makes System.Linq (System.Core) loaded in the frame's app domain.</summary>
    void LoadLinq([NotNull] IStackFrame frame);

    /// <summary>The debuggee's type object of the type.</summary>
    [NotNull] TValue GetTypeObject([NotNull] IStackFrame frame, [NotNull] IMetadataType type);

    /// <summary>The type object of an array of the type the type object stands for.</summary>
    [NotNull] TValue MakeArrayType([NotNull] IStackFrame frame, [NotNull] TValue elementTypeObject);

    /// <summary>Loads the assembly (with its symbols, when given) into the frame's app domain; the debuggee's Assembly object of it.</summary>
    [NotNull] TValue LoadAssembly([NotNull] IStackFrame frame, [NotNull] byte[] assembly, [CanBeNull] byte[] symbols);

    /// <summary>Loads the assembly of the debuggee's machine at the path into the frame's app domain (Assembly.LoadFrom).</summary>
    [NotNull] TValue LoadAssemblyFromLocation([NotNull] IStackFrame frame, [NotNull] string assemblyLocation);

    /// <summary>The debugger's helper type, loaded into the frame's app domain when it is not yet.</summary>
    [NotNull] IReifiedType<TValue> GetHelperType([NotNull] IStackFrame frame, [NotNull] IValueFetchOptions options);
  }
}
