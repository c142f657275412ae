/*
 * Builds the managed fallback reader for a pdb in three steps. It first checks that the pdb and
 * its assembly exist and match, then reads the pdb's header to refuse Windows pdbs. It then reads
 * the portable pdb from the same stream, so each failure comes back as a reason rather than an
 * exception.
 */
using System;
using System.IO;
using Debugger.Common.PathResolution;
using Debugger.Common.SymReaders;
using Debugger.Common.Utils;
using JetBrains.Annotations;
using JetBrains.Lifetimes;
using JetBrains.Metadata.Debug.Pdb;
using JetBrains.Metadata.Utils.PE.Directories;
using JetBrains.Util;

namespace Debugger.Common.ManagedSymbols.PdbSymbols
{
  /// <summary>Makes the managed readers of portable pdbs (the native reader's fallback).</summary>
  public class ManagedPdbSymbolReaderFactory
  {
    [NotNull] private readonly PdbValidator myPdbValidator;

    public ManagedPdbSymbolReaderFactory([NotNull] IPathResolutionManager pathResolutionManager, [NotNull] IFileExistenceCache fileExistenceCache)
    {
      myPdbValidator = new PdbValidator(fileExistenceCache);
    }

    public OneOf<SymbolsData, SymbolsLoadingFailureReason> CreateManagedSymbolReader(Lifetime lifetime, [NotNull] SymbolsInfo symbolsInfo,
      [NotNull] IMetadataImportHolder metadataImportHolder)
    {
      // Each validation result other than Success is returned as its failure reason before the
      // file is opened.
      var validationResult = myPdbValidator.Validate(symbolsInfo.SymbolsLocation, symbolsInfo.AssemblyLocation);
      if (validationResult != SymbolsValidationResult.Success) return validationResult.ToFailureReason();
      try
      {
        using var stream = symbolsInfo.SymbolsLocation.OpenForReading();
        // A CodeView type marks a Windows pdb, which this reader cannot read.
        if (!PdbUtils.TryGetPdbType(stream, out var type) || type == DebugInfoType.IMAGE_DEBUG_TYPE_CODEVIEW)
          return SymbolsLoadingFailureReason.WrongSymbolsKind;
        // The type probe moved the stream forward, and the pdb reader needs to start from byte 0.
        stream.Seek(0, SeekOrigin.Begin);
        // The reader is built in full before the using statement disposes the stream, since Read
        // leaves the stream open and the constructor reads everything.
        return new SymbolsData(ManagedPdbSymbolReader.Read(stream), symbolsInfo.SymbolsLocation, SymbolsType.Portable);
      }
      catch (Exception e) when (e is BadImageFormatException or IOException)
      {
        // A corrupt or unreadable pdb gives the general Other failure reason.
        return SymbolsLoadingFailureReason.Other;
      }
    }
  }
}
