/*
 * Reads a module-load record: the module id, then the managed image path, PDB signature and build
 * path, followed by the native image's path, PDB signature and build path.
 */
using System;

namespace DPA.Core.DataCollector.Dal
{
  using ChunkedRingBufferStreamingSection;

  public class ModuleLoad
  {
    public ModuleLoad(IStreamSection reader)
    {
      Id = reader.ReadUInt64();

      // The managed and native groups each follow a string, GUID, string layout.
      IlPath = reader.ReadUtf16String();
      ManagedPdbSignature = reader.ReadGuid();
      ManagedPdbBuildPath = reader.ReadUtf16String();

      NativePath = reader.ReadUtf16String();
      NativePdbSignature = reader.ReadGuid();
      NativePdbBuildPath = reader.ReadUtf16String();
    }

    public ulong Id { get; }

    public string IlPath { get; }
    public Guid ManagedPdbSignature { get; }
    public string ManagedPdbBuildPath { get; }

    public string NativePath { get; }
    public Guid NativePdbSignature { get; }
    public string NativePdbBuildPath { get; }
  }
}
