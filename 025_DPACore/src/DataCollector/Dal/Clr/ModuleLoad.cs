/*
 * Decodes a module-load record: the id, then the path, Guid signature and build path of the
 * managed PDB and of the native PDB, then a 16-bit engine marker.
 */
using DPA.Core.DataCollector.ChunkedRingBufferStreamingSection;
using JetBrains.Util;

namespace DPA.Core.DataCollector.Dal.Clr;

public readonly struct ModuleLoad : ICloneable<ModuleLoad>
{
  public ModuleLoad(IStreamSection reader)
  {
    Id = reader.ReadUInt64();
    IlPath = reader.ReadUtf8String();
    ManagedPdbSignature = reader.ReadGuid();
    ManagedPdbBuildPath = reader.ReadUtf8String();

    NativePath = reader.ReadUtf8String();
    NativePdbSignature = reader.ReadGuid();
    NativePdbBuildPath = reader.ReadUtf8String();

    // Only the marker value UInt16.MaxValue selects Java; every other value means Clr.
    if(reader.ReadUInt16() == UInt16.MaxValue)
      Engine = EngineType.Java;
    else
      Engine = EngineType.Clr;
  }

  private ModuleLoad(ulong    id, string     ilPath,      Guid   managedPdbSignature, string managedPdbBuildPath,
                     string   nativePath, Guid nativePdbSignature, string nativePdbBuildPath, EngineType engine)
  {
    Id = id;
    IlPath = ilPath;
    ManagedPdbSignature = managedPdbSignature;
    ManagedPdbBuildPath = managedPdbBuildPath;
    NativePath = nativePath;
    NativePdbSignature = nativePdbSignature;
    NativePdbBuildPath = nativePdbBuildPath;
    Engine = engine;
  }

  public ulong Id { get; }
  public string IlPath { get; }
  public Guid ManagedPdbSignature { get; }
  public string ManagedPdbBuildPath { get; }
  public string NativePath { get; }
  public Guid NativePdbSignature { get; }
  public string NativePdbBuildPath { get; }
  public EngineType Engine { get; }

  /// <summary>
  /// The copy holds the same values and shares the immutable strings.
  /// </summary>
  public ModuleLoad Clone()
  {
    return new ModuleLoad(Id, IlPath, ManagedPdbSignature, ManagedPdbBuildPath, NativePath, NativePdbSignature, NativePdbBuildPath, Engine);
  }

  object ICloneable.Clone()
  {
    return Clone();
  }
}
