// Stand-in for the vendor platform's DebuggerAssembliesRedirector: while debugging, the code model
// may take an assembly that the debugged process loaded in place of the one a reference names. The
// stand-in's code model resolves no references through it.
using JetBrains.Metadata.Utils;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Psi.Impl
{
  public abstract class DebuggerAssembliesRedirector
  {
    /// <summary>The file of the assembly that a debugged process loaded under the name, or null.</summary>
    public abstract VirtualFileSystemPath TryGetRuntimeAssembly(AssemblyNameInfo assemblyName);
  }
}
