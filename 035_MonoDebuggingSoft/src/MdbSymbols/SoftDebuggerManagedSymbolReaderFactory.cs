/*
 * Creates debug-symbol readers for the soft debugger, chosen by symbols kind. PDB reading is
 * delegated to a shared SymManagedReaderFactory. MDB reading loads the assembly's .mdb sidecar or
 * a byte array and parses it with MonoSymbolFile. Auto tries PDB first and falls back to MDB when
 * that yields null. PortableDbg returns null, and any other kind throws InvalidOperationException.
 * The overload that takes a symbol file path always throws NotSupportedException.
 */
using System;
using System.IO;
using JetBrains.Annotations;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Util.Logging;
using Debugger.Common.ManagedSymbols;
using Debugger.Common.ManagedSymbols.UnmangedSymbols;
using Debugger.Common.PathResolution;
using Debugger.Common.SymReaders;
using Mono.CompilerServices.SymbolWriter;

namespace Mono.Debugging.Soft.MdbSymbols
{
  public class SoftDebuggerManagedSymbolReaderFactory : IManagedSymbolReaderFactory
  {
    private readonly Lifetime myLifetime;
    private readonly SymManagedReaderFactory myPdbSymbolReaderFactory;
    private readonly ILogger myLogger = Logger.GetLogger<SoftDebuggerManagedSymbolReaderFactory>();

    public SoftDebuggerManagedSymbolReaderFactory(Lifetime lifetime)
    {
      myLifetime = lifetime;
      // The PDB factory gets the constructor's lifetime, while each reader it creates gets the
      // lifetime of the call.
      myPdbSymbolReaderFactory = new SymManagedReaderFactory(lifetime);
    }

    public SymbolsData CreateManagedSymbolReaderForAssembly(Lifetime lifetime, FileSystemPath assemblyPath, DebugSymbolsKind symbolsKind,
      IMetadataImportHolder metadataImportHolder, IPathResolutionManager pathConverter)
    {
      switch (symbolsKind)
      {
        case DebugSymbolsKind.Auto:
          // The MDB attempt runs only when the PDB reader comes back null.
          return CreateManagedPdbSymbolReader(lifetime, assemblyPath, metadataImportHolder, pathConverter)
            ?? CreateManagedMdbSymbolReader(lifetime, assemblyPath, pathConverter, metadataImportHolder);
        case DebugSymbolsKind.Pdb:
          return CreateManagedPdbSymbolReader(lifetime, assemblyPath, metadataImportHolder, pathConverter);
        case DebugSymbolsKind.Mdb:
          return CreateManagedMdbSymbolReader(lifetime, assemblyPath, pathConverter, metadataImportHolder);
        case DebugSymbolsKind.PortableDbg:
          return null;
      }
      throw new InvalidOperationException("Invalid DebugSymbolsKind");
    }

    public SymbolsData CreateManagedSymbolReader(Lifetime lifetime, FileSystemPath symbolFilePath,
      DebugSymbolsKind symbolsKind,
      IMetadataImportHolder metadataImportHolder, IPathResolutionManager pathConverter)
    {
      throw new NotSupportedException();
    }

    public SymbolsData CreateManagedSymbolReader(Lifetime lifetime, byte[] symbolsArray, DebugSymbolsKind symbolsKind,
      IMetadataImportHolder metadataImportHolder, IPathResolutionManager pathConverter)
    {
      switch (symbolsKind)
      {
        case DebugSymbolsKind.Auto:
          return CreateManagedPdbSymbolReader(lifetime, symbolsArray, metadataImportHolder, pathConverter) ??
                 CreateManagedMdbSymbolReader(lifetime, symbolsArray, pathConverter, metadataImportHolder);
        case DebugSymbolsKind.Pdb:
          return CreateManagedPdbSymbolReader(lifetime, symbolsArray, metadataImportHolder, pathConverter);
        case DebugSymbolsKind.Mdb:
          return CreateManagedMdbSymbolReader(lifetime, symbolsArray, pathConverter, metadataImportHolder);
        case DebugSymbolsKind.PortableDbg:
          return null;
      }

      throw new InvalidOperationException("Invalid DebugSymbolsKind");
    }

    public SymbolsData CreateManagedMdbSymbolReader(Lifetime lifetime, byte[] symbolsArray,
      IPathResolutionManager pathConverter, IMetadataImportHolder metadataImportHolder)
    {
      try
      {
        var memoryStream = new MemoryStream(symbolsArray);
        // The reader keeps reading from this stream, so it is disposed only when the lifetime
        // ends.
        lifetime.OnTermination(memoryStream);

        var mdbSymbolReader =
          new ManagedMdbSymbolReader(MonoSymbolFile.ReadSymbolFile(memoryStream), pathConverter, lifetime, myLogger,
            metadataImportHolder);

        myLogger.Verbose("The reader is successfully created for stream");
        return new SymbolsData(mdbSymbolReader, symbolsArray, SymbolsType.Mdb);
      }
      catch (Exception e)
      {
        myLogger.Warn(e, ExceptionOrigin.Foreign, $"Failed to read debug info from binary {symbolsArray}");
        return null;
      }
    }

    public SymbolsData CreateManagedMdbSymbolReader(Lifetime lifetime, FileSystemPath assemblyPath,
      IPathResolutionManager pathConverter,
      IMetadataImportHolder metadataImportHolder)
    {
      try
     {
        // Empty, relative, OS-invalid or missing assembly paths return null without reading
        // anything.
        if (assemblyPath.IsEmpty || !assemblyPath.IsAbsolute || !assemblyPath.IsValidOnCurrentOS || !assemblyPath.ExistsFile)
          return null;

        // Appends .mdb to the full assembly path, so Foo.dll looks for Foo.dll.mdb beside it.
        var mdbAssemblyPath = assemblyPath.AddSuffix(".mdb");
        if (!mdbAssemblyPath.ExistsFile)
          return null;

        var rawBytes = FileSystemPathOpenEx.ReadAllBytes(mdbAssemblyPath);
        // Delegates to the byte-array overload, which handles parsing and stream lifetime.
        var result = CreateManagedMdbSymbolReader(lifetime, rawBytes, pathConverter, metadataImportHolder);
        myLogger.Verbose($"The reader is successfully created for {mdbAssemblyPath}");
        return result;
      }
      catch (Exception e)
      {
        myLogger.Warn(e, ExceptionOrigin.Foreign, $"Failed to read debug info from binary {assemblyPath}");
        return null;
      }
    }

    public SymbolsData CreateManagedPdbSymbolReader(Lifetime lifetime, FileSystemPath assemblyPath,
      IMetadataImportHolder metadataImportHolder, IPathResolutionManager converter)
    {
      // The kind is fixed to Pdb so that the delegate factory never applies its own Auto fallback.
      return myPdbSymbolReaderFactory.CreateManagedSymbolReaderForAssembly(lifetime, assemblyPath, DebugSymbolsKind.Pdb
        , metadataImportHolder, converter);
    }

    public SymbolsData CreateManagedPdbSymbolReader(Lifetime lifetime, byte[] symbolsArray,
      IMetadataImportHolder metadataImportHolder,
      IPathResolutionManager converter)
    {
      return myPdbSymbolReaderFactory.CreateManagedSymbolReader(lifetime, symbolsArray, DebugSymbolsKind.Pdb,
        metadataImportHolder, converter);
    }
  }
}
