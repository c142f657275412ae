/*
 * Picks a symbol reader for an assembly, choosing between a native DiaSymReader-based reader and a
 * managed pdb reader used as fallback. CreateManagedSymbolReaderForAssembly tries each pdb
 * location found for the assembly and returns the first success. CreateManagedSymbolReader checks
 * the symbols kind and validates the pdb against the assembly. CreateSymbolReader then prefers the
 * native reader, but goes to the fallback when metadata is gone, when a Windows pdb is read on
 * another platform, or when native creation throws. A native interop initialization failure sets a
 * flag that sends every later request on this instance straight to the fallback.
 */
using System;
using System.IO;
using System.Runtime.InteropServices.ComTypes;
using Debugger.Common.Location;
using Debugger.Common.Location.Utils;
using Debugger.Common.ManagedSymbols.PdbSymbols;
using Debugger.Common.PathResolution;
using Debugger.Common.SymReaders;
using Debugger.Common.Utils;
using JetBrains.Annotations;
using JetBrains.Diagnostics;
using JetBrains.Diagnostics.StringInterpolation;
using JetBrains.Extension;
using JetBrains.Lifetimes;
using JetBrains.Metadata.Debug.Pdb;
using JetBrains.Metadata.Reader.API;
using JetBrains.Metadata.Utils.PE.Directories;
using JetBrains.Util;
using JetBrains.Util.DataStructures;
using JetBrains.Util.Logging;

namespace Debugger.Common.ManagedSymbols.UnmangedSymbols
{
  public class SymManagedReaderFactory : IManagedSymbolReaderFactory
  {
    [NotNull] private readonly IPathResolutionManager myPathResolutionManager;
    public readonly ManagedPdbSymbolReaderFactory myFallBackReaderFactory;
    [NotNull] private readonly SymReaderFactory mySymReaderFactory;
    [NotNull] private readonly ILogger myLogger = Logger.GetLogger<SymManagedReaderFactory>();
    /// <summary>
    /// Once set to true it is never cleared in this class.
    /// </summary>
    private bool myUseOnlyFallbackReader;
    [NotNull] private readonly PdbValidator myPdbValidator;

    public SymManagedReaderFactory(Lifetime lifetime, IPathResolutionManager pathResolutionManager, IFileExistenceCache fileExistenceCache)
    {
      myPathResolutionManager = pathResolutionManager;
      myFallBackReaderFactory = new ManagedPdbSymbolReaderFactory(pathResolutionManager, fileExistenceCache);
      mySymReaderFactory = new SymReaderFactory(lifetime);
      myPdbValidator = new PdbValidator(fileExistenceCache);
      myUseOnlyFallbackReader = false;
    }


    public OneOf<SymbolsData, SymbolsLoadingFailureReason> CreateManagedSymbolReaderForAssembly(Lifetime lifetime, FileSystemPath assemblyPath, DebugSymbolsKind symbolsKind,
      [NotNull] IMetadataImportHolder metadataImportHolder)
    {
      // Only Portable and PdbOnly symbols are accepted. CreateManagedSymbolReader repeats this
      // check because it can also be called directly.
      if (symbolsKind != DebugSymbolsKind.Portable && symbolsKind != DebugSymbolsKind.PdbOnly)
        return SymbolsLoadingFailureReason.WrongSymbolsKind;
      if (!assemblyPath.IsValidAndExistFile()) return SymbolsLoadingFailureReason.AssemblyNotFound;

      var locations = PdbSearcher.FindPdbsForAssembly(assemblyPath);
      // Holds the most recent failure. If two locations fail with reasons X and then Y, Y is
      // returned. When no location is found, the result is Other.
      OneOf<SymbolsData, SymbolsLoadingFailureReason>? failStatus = null;
      var assemblyLocation = assemblyPath.ToAssemblyLocation();
      foreach (var symbolsLocation in locations)
      {
        var symbolsInfo = new SymbolsInfo(symbolsLocation, assemblyLocation, symbolsKind);
        var result = CreateManagedSymbolReader(lifetime, symbolsInfo, metadataImportHolder);
        if (result.IsSuccess) return result;
        failStatus = result;
      }

      return failStatus ?? SymbolsLoadingFailureReason.Other;
    }



    public OneOf<SymbolsData, SymbolsLoadingFailureReason> CreateManagedSymbolReader(Lifetime lifetime, SymbolsInfo symbolsInfo, IMetadataImportHolder metadataImportHolder)
    {
      return myLogger.Catch(() =>
      {
        var symbolsKind = symbolsInfo.SymbolsKind;
        if (symbolsKind != DebugSymbolsKind.Portable && symbolsKind != DebugSymbolsKind.PdbOnly)
          return SymbolsLoadingFailureReason.WrongSymbolsKind;
        var validationResult = Validate(symbolsInfo);
        // Any validation result other than Success ends the attempt with its mapped reason; the
        // fallback reader is not tried.
        if (validationResult != SymbolsValidationResult.Success) return validationResult.ToFailureReason();
        return CreateSymbolReader(lifetime, symbolsInfo, metadataImportHolder);
      });
    }

    private OneOf<SymbolsData, SymbolsLoadingFailureReason> CreateSymbolReader(Lifetime lifetime, SymbolsInfo symbolsInfo, IMetadataImportHolder metadataImportHolder)
    {
      if (myUseOnlyFallbackReader)
      {
        myLogger.Trace("Force use fallback reader");
        return CreateFallBackReader(lifetime, symbolsInfo, metadataImportHolder);
      }

      // The native reader needs a live metadata import, so a dead or missing one goes straight to
      // the fallback.
      if (!metadataImportHolder.Lifetime.IsAlive || metadataImportHolder.MetadataImport == null)
      {
        myLogger.Warn("Could not create unmanaged sym reader, because metadata is null. Use fall back reader.");
        return CreateFallBackReader(lifetime, symbolsInfo, metadataImportHolder);
      }

      //Need to know what type of pdb it is before we create a IStream for SymUnmanagedReader because we can't get back to the stream through the SymUnmanagedReader
      var stream = symbolsInfo.SymbolsLocation.OpenForReading();
      // The pdb type is probed only off Windows, where a CodeView (Windows) pdb cannot be read
      // natively. The stream is disposed here because this return happens before the try/finally.
      if (!PlatformUtil.IsRunningUnderWindows)
        if (PdbUtils.TryGetPdbType(stream, out var type) && type == DebugInfoType.IMAGE_DEBUG_TYPE_CODEVIEW)
        {
          myLogger.Verbose("Could not create unmanaged sym reader for windows pdb, because current platform is not windows. Use fall back reader.");
          stream.Dispose();
          return CreateFallBackReader(lifetime, symbolsInfo, metadataImportHolder);
        }
      // The fallback factory captures this child lifetime, so a fallback created later lives and
      // ends with the native reader.
      var readerLifetimeDef = new LifetimeDefinition(lifetime);
      try
      {
        // Rewinds the stream, since TryGetPdbType may have moved its position before the bytes are
        // copied.
        stream.Seek(0, SeekOrigin.Begin);
        // The pdbType reported by CreateSymUnmanagedReader decides both the reader's DebugInfoType
        // and the SymbolsType of the result.
        return new SymbolsData(SymManagedReader.Create(mySymReaderFactory.CreateSymUnmanagedReader(lifetime, stream.ReadAllBytes(), metadataImportHolder, out var pdbType),
            myPathResolutionManager, pdbType, () => TryCreateFallbackReader(readerLifetimeDef.Lifetime, symbolsInfo, metadataImportHolder), readerLifetimeDef.Lifetime, myLogger, metadataImportHolder),
          symbolsInfo.SymbolsLocation, SymbolTypeUtil.ToSymbolsType(pdbType));
      }
      catch (Exception e)
      {
        const string failureMessage = "Failed to create reader for stream. Use fallback reader.";
        // Ends the failed reader's lifetime before the fallback is built under the outer lifetime.
        readerLifetimeDef.Terminate();
        // Expected native failures are logged as warnings with only the message. Any other
        // exception is logged as an error with its details.
        if (e is DiaSymReaderException || e is EntryPointNotFoundException)
          myLogger.Warn($"{failureMessage}. Exception Message: {e.Message}");
        else
          myLogger.Error(e, failureMessage);

        if (e is DiaSymReaderNativeInteropInitializationException)
        {
          myLogger.Info("Failed to initialize DiaSymReaderNativeInterop. Set flag myUseOnlyFallbackReader=true");
          myUseOnlyFallbackReader = true;
        }

        return CreateFallBackReader(lifetime, symbolsInfo, metadataImportHolder);
      }
      finally
      {
        // Disposes the stream on success and on failure alike; ReadAllBytes has already copied its
        // content.
        stream.Dispose();
      }
    }

    [CanBeNull]
    private IManagedSymbolReader TryCreateFallbackReader(Lifetime lifetime, SymbolsInfo symbolsInfo, [NotNull] IMetadataImportHolder metadataImportHolder)
    {
      var createRes = CreateFallBackReader(lifetime, symbolsInfo, metadataImportHolder);
      // The failure reason is dropped, and callers only see null.
      return createRes.IfSuccess(out var symbolsData) ? symbolsData.Reader : null;
    }

    private OneOf<SymbolsData, SymbolsLoadingFailureReason> CreateFallBackReader(Lifetime lifetime, SymbolsInfo symbolsInfo, [NotNull] IMetadataImportHolder metadataImportHolder)
    {
      myLogger.Trace("Called CreateFallBackReader");
      return myFallBackReaderFactory.CreateManagedSymbolReader(lifetime, symbolsInfo, metadataImportHolder);
    }

    private SymbolsValidationResult Validate(SymbolsInfo symbolsInfo)
    {
      return myPdbValidator.Validate(symbolsInfo.SymbolsLocation, symbolsInfo.AssemblyLocation);
    }

  }
}
