/*
 * Checks that the bytes are a pdb and then creates a native reader over an in-memory copy of them.
 * Load failures of the native library are turned into one interop exception. Each reader is tied
 * to the caller's lifetime and the factory's lifetime.
 */
using System;
using System.IO;
using Debugger.Common.Utils;
using JetBrains.Annotations;
using JetBrains.Lifetimes;
using JetBrains.Metadata.Debug.Pdb;
using JetBrains.Metadata.Utils.PE.Directories;
using Microsoft.DiaSymReader;

namespace Debugger.Common.SymReaders
{
  /// <summary>
  /// Opens pdbs with the native DiaSymReader (Microsoft.DiaSymReader.Native, a Windows library) over a module's
  /// metadata import; each reader is released when its lifetime or the factory's ends.
  /// </summary>
  public class SymReaderFactory
  {
    private readonly Lifetime myLifetime;

    public SymReaderFactory(Lifetime lifetime) => myLifetime = lifetime;

    [NotNull]
    public ISymUnmanagedReader5 CreateSymUnmanagedReader(Lifetime lifetime, [NotNull] byte[] pdb, [NotNull] IMetadataImportHolder metadataImportHolder,
      out DebugInfoType pdbType)
    {
      // Bytes that are not a pdb are refused before the native library is touched; pdbType is
      // returned to the caller as well.
      using (var probe = new MemoryStream(pdb, false))
        if (!PdbUtils.TryGetPdbType(probe, out pdbType))
          throw new DiaSymReaderException("Not a pdb");

      ISymUnmanagedReader5 reader;
      try
      {
        // The reader gets its own read-only stream over the bytes, separate from the probe.
        reader = SymUnmanagedReaderFactory.CreateReaderWithMetadataImport<ISymUnmanagedReader5>(new MemoryStream(pdb, false),
          metadataImportHolder.MetadataImport, SymUnmanagedReaderCreationOptions.Default);
      }
      catch (Exception e) when (e is DllNotFoundException or PlatformNotSupportedException or TypeLoadException)
      {
        throw new DiaSymReaderNativeInteropInitializationException("The native pdb reader could not be loaded", e);
      }

      // The intersection ends when either lifetime ends, and the reader is destroyed then only if
      // it supports disposal.
      lifetime.Intersect(myLifetime).OnTermination(() => (reader as ISymUnmanagedDispose)?.Destroy());
      return reader;
    }
  }
}
