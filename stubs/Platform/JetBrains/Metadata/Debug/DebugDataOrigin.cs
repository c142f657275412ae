// Stand-in for the vendor platform's DebugDataOrigin: where a module's debug data (its source
// documents and sequence points) was read from.
namespace JetBrains.Metadata.Debug
{
  public enum DebugDataOrigin
  {
    /// <summary>Not told where it comes from.</summary>
    None,
    /// <summary>Read from a managed symbol file (portable or Windows pdb).</summary>
    ManagedPdb,
    /// <summary>Made by decompiling the module, not read from symbols.</summary>
    Decompiled,
  }
}
