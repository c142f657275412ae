using System.IO;
using System.Linq;
using System.Reflection;
using Debugger.Common.Location.Utils;
using Debugger.Common.ManagedSymbols;
using Debugger.Common.ManagedSymbols.UnmangedSymbols;
using Debugger.Common.PathResolution;
using Debugger.Common.SymReaders;
using Debugger.Common.Utils;
using JetBrains.Lifetimes;
using JetBrains.Metadata.Reader.API;
using JetBrains.Util;
using Xunit;

public class SymbolReaderFactoryTests
{
  private sealed class Paths : IPathResolutionManager, IFileExistenceCache
  {
    public bool Compare(ISymbolUrl symbolUrl, string documentName) => symbolUrl.OriginUrl == documentName;
    public FileSystemPath.Existence Exists(FileSystemPath path) => path.Exists;
  }

  // A module with no live metadata import can't go to the native reader: its portable pdb, found
  // beside it, is read by the managed fallback reader, and names this method's document.
  private sealed class NoMetadata : IMetadataImportHolder
  {
    public Lifetime Lifetime => Lifetime.Eternal;
    public object MetadataImport => null;
  }

  [Fact]
  public void ReadsAModulesPortablePdbThroughTheFallbackReader()
  {
    var factory = new SymManagedReaderFactory(Lifetime.Eternal, new Paths(), new Paths());
    var assembly = FileSystemPath.Parse(typeof(SymbolReaderFactoryTests).Assembly.Location);

    var result = factory.CreateManagedSymbolReaderForAssembly(Lifetime.Eternal, assembly, DebugSymbolsKind.Portable, new NoMetadata());

    Assert.True(result.IfSuccess(out var symbols));
    Assert.Equal(SymbolsType.Portable, symbols.Type);
    var token = (uint)MethodBase.GetCurrentMethod()!.MetadataToken;
    Assert.EndsWith(nameof(SymbolReaderFactoryTests) + ".cs", symbols.Reader.GetMethod(token)!.Documents.Single().Url.OriginUrl);
  }

  // A pdb that is not the module's (another module's pdb) is refused, and so is a kind of symbols
  // that the readers don't take.
  [Fact]
  public void RefusesAnotherModulesPdbAndOtherSymbolKinds()
  {
    var factory = new SymManagedReaderFactory(Lifetime.Eternal, new Paths(), new Paths());
    var assembly = FileSystemPath.Parse(typeof(SymbolReaderFactoryTests).Assembly.Location);
    var otherPdb = FileSystemPath.Parse(Path.ChangeExtension(typeof(SymManagedReaderFactory).Assembly.Location, ".pdb"));

    var mismatch = factory.CreateManagedSymbolReader(Lifetime.Eternal,
      new SymbolsInfo(otherPdb.ToSymbolsLocation(), assembly.ToAssemblyLocation(), DebugSymbolsKind.Portable), new NoMetadata());
    var wrongKind = factory.CreateManagedSymbolReaderForAssembly(Lifetime.Eternal, assembly, DebugSymbolsKind.Embedded, new NoMetadata());

    Assert.False(mismatch.IsSuccess);
    Assert.Equal("Failure: SymbolsMismatch", mismatch.ToString());
    Assert.Equal("Failure: WrongSymbolsKind", wrongKind.ToString());
  }
}
