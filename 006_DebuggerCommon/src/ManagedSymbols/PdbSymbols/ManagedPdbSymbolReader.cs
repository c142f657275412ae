/*
 * Reads a portable pdb completely in the constructor. Documents are created first and keyed by
 * their handle. Each method with sequence points then becomes a Method that holds its points, its
 * documents, its state-machine and async-stepping records and its import scopes. Methods and
 * documents link to each other both ways. Because everything is read up front, TryRead and Read
 * can dispose the metadata provider as soon as the constructor returns. Queries then work only on
 * the in-memory maps: by method token, by exact document URL, or by the nearest user path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection.Metadata;
using System.Reflection.Metadata.Ecma335;
using System.Reflection.PortableExecutable;
using Debugger.Common.PathResolution;
using JetBrains.Annotations;
using JetBrains.Metadata.Debug;
using JetBrains.Metadata.Reader.Impl.CustomDebugInformation;
using JetBrains.Util;

namespace Debugger.Common.ManagedSymbols.PdbSymbols
{
  /// <summary>
  /// The managed reader of a module's portable pdb (beside the module, or embedded in it): its
  /// documents, and the methods with their sequence points, read with System.Reflection.Metadata.
  /// </summary>
  public sealed class ManagedPdbSymbolReader : IManagedSymbolReader
  {
    /// <summary>
    /// Every document of the pdb, including any that no kept method uses.
    /// </summary>
    private readonly IReadOnlyList<Document> myDocuments;
    /// <summary>
    /// Keyed by method definition token; only methods that have sequence points are here.
    /// </summary>
    private readonly Dictionary<uint, Method> myMethods = new();

    private ManagedPdbSymbolReader([NotNull] MetadataReader reader)
    {
      // Every Document object is built once here, so that sequence points and methods share the
      // same instance for each document.
      var documents = reader.Documents.ToDictionary(x => x, x => new Document(new SymbolUrl(reader.GetString(reader.GetDocument(x).Name)))
      {
        // A document without a hash gets a null checksum rather than an empty array.
        Checksum = reader.GetDocument(x).Hash.IsNil ? null : reader.GetBlobBytes(reader.GetDocument(x).Hash)
      });
      foreach (var handle in reader.MethodDebugInformation)
      {
        var information = reader.GetMethodDebugInformation(handle);
        // Methods without sequence points are skipped, so GetMethod returns null for them.
        if (information.SequencePointsBlob.IsNil)
          continue;
        // Method debug information rows match method definition rows, so row 5 gives the method
        // token 0x06000005.
        var token = (uint)MetadataTokens.GetToken(handle.ToDefinitionHandle());
        var method = new Method(token, ReadHoistedLocalScopes(reader, handle.ToDefinitionHandle()))
        {
          // Only the MoveNext of a state machine names a kickoff method; other methods get null.
          KickoffMethod = information.GetStateMachineKickoffMethod() is { IsNil: false } kickoff ? (uint)MetadataTokens.GetToken(kickoff) : null,
          AsyncMethodSteppingInformation = ReadCustomDebugInformation(reader, handle.ToDefinitionHandle(), ourAsyncMethodSteppingInformation) is { } blob
            ? AsyncMethodSteppingInformationData.Read(blob)
            : null,
          Imports = ReadImports(reader, handle.ToDefinitionHandle())
        };
        foreach (var point in information.GetSequencePoints())
          method.Points.Add(new SequencePoint(point, documents[point.Document]));
        // Distinct keeps the order of first appearance, so a method's first document is the one
        // its first sequence point is in.
        foreach (var document in method.Points.Select(x => x.OwnDocument).Distinct())
        {
          method.DocumentList.Add(document);
          document.MethodList.Add(method);
        }
        // Later entries with the same token replace earlier ones.
        myMethods[token] = method;
      }
      myDocuments = documents.Values.ToList();
    }

    private static readonly Guid ourStateMachineHoistedLocalScopes = new("6DA9A61E-F8C7-4874-BE62-68BC5630DF71");
    private static readonly Guid ourAsyncMethodSteppingInformation = new("54FD2AC5-E925-401A-9C2A-F94F171072F8");

    /// <summary>
    /// Returns the first custom debug information blob of the given kind for the method, or null.
    /// </summary>
    [CanBeNull]
    private static byte[] ReadCustomDebugInformation(MetadataReader reader, MethodDefinitionHandle method, Guid kind) =>
      reader.GetCustomDebugInformation(method).Select(reader.GetCustomDebugInformation)
        .Where(x => reader.GetGuid(x.Kind) == kind).Select(x => reader.GetBlobBytes(x.Value)).FirstOrDefault();

    /// <summary>The imports of the import scope of the method's outermost local scope and of the scopes it is nested in.</summary>
    private static HashSet<IManagedImport> ReadImports(MetadataReader reader, MethodDefinitionHandle method)
    {
      var imports = new HashSet<IManagedImport>();
      var localScopes = reader.GetLocalScopes(method);
      // A method without local scopes has no import scope to start from, so its set stays empty.
      if (localScopes.Count == 0)
        return imports;
      // Walks from the outermost local scope's import scope up through each parent until a nil
      // handle, collecting imports of the inner scopes before the outer ones.
      for (var handle = reader.GetLocalScope(localScopes.First()).ImportScope; !handle.IsNil; )
      {
        var scope = reader.GetImportScope(handle);
        foreach (var import in scope.GetImports())
        {
          // An import names a type or a namespace by its kind; the other target is not there to read.
          var namesType = import.Kind is ImportDefinitionKind.ImportType or ImportDefinitionKind.AliasType;
          var namesNamespace = import.Kind is ImportDefinitionKind.ImportNamespace or ImportDefinitionKind.AliasNamespace
            or ImportDefinitionKind.ImportAssemblyNamespace or ImportDefinitionKind.AliasAssemblyNamespace;
          // An import that names no namespace gets null, and one that names no type gets token 0.
          imports.Add(new ManagedImport(import.Kind.ToString(), ReadUtf8(reader, import.Alias),
            namesNamespace ? ReadUtf8(reader, import.TargetNamespace) : null,
            namesType ? (uint)MetadataTokens.GetToken(import.TargetType) : 0));
        }
        handle = scope.Parent;
      }
      return imports;
    }

    private static string ReadUtf8(MetadataReader reader, BlobHandle handle)
    {
      // Non-alias imports have a nil alias handle, which reads as null.
      if (handle.IsNil) return null;
      var blob = reader.GetBlobReader(handle);
      return blob.ReadUTF8(blob.Length);
    }

    /// <summary>The method's record of the hoisted locals' scopes (its state machine's MoveNext has one); null when none.</summary>
    private static StateMachineHoistedLocalScopes ReadHoistedLocalScopes(MetadataReader reader, MethodDefinitionHandle method)
    {
      // Only the first record of the hoisted-scopes kind is used.
      foreach (var handle in reader.GetCustomDebugInformation(method))
      {
        var information = reader.GetCustomDebugInformation(handle);
        if (reader.GetGuid(information.Kind) == ourStateMachineHoistedLocalScopes)
          return StateMachineHoistedLocalScopes.Read(reader.GetBlobBytes(information.Value));
      }
      return null;
    }

    /// <summary>The reader of the module's portable pdb; null when it has none (or a Windows pdb).</summary>
    [CanBeNull]
    public static ManagedPdbSymbolReader TryRead([CanBeNull] FileSystemPath assemblyPath)
    {
      // Null, empty or missing paths give no reader instead of an exception.
      if (assemblyPath == null || assemblyPath.IsEmpty || !assemblyPath.ExistsFile)
        return null;
      try
      {
        using var peReader = new PEReader(File.OpenRead(assemblyPath.FullPath));
        // DebugDirectoryEntry is a struct, so when there is no embedded pdb FirstOrDefault gives a
        // default entry with DataSize 0, which the next line tests.
        var embedded = peReader.ReadDebugDirectory().FirstOrDefault(x => x.Type == DebugDirectoryEntryType.EmbeddedPortablePdb);
        if (embedded.DataSize > 0)
          return new ManagedPdbSymbolReader(peReader.ReadEmbeddedPortablePdbDebugDirectoryData(embedded).GetMetadataReader());
        // Without an embedded pdb, only the file beside the assembly with a .pdb extension is
        // tried.
        var pdb = Path.ChangeExtension(assemblyPath.FullPath, ".pdb");
        if (!File.Exists(pdb))
          return null;
        // The provider owns the pdb stream and disposes it on return, after the constructor has
        // read everything.
        using var provider = MetadataReaderProvider.FromPortablePdbStream(File.OpenRead(pdb));
        return new ManagedPdbSymbolReader(provider.GetMetadataReader());
      }
      catch (Exception e) when (e is BadImageFormatException or IOException or UnauthorizedAccessException)
      {
        return null;
      }
    }

    /// <summary>The reader of the portable pdb in the stream.</summary>
    [NotNull]
    public static ManagedPdbSymbolReader Read([NotNull] Stream pdbStream)
    {
      // LeaveOpen leaves the stream to the caller, and disposing the provider does not close it.
      using var provider = MetadataReaderProvider.FromPortablePdbStream(pdbStream, MetadataStreamOptions.LeaveOpen);
      return new ManagedPdbSymbolReader(provider.GetMetadataReader());
    }

    public SymbolsType SymbolsType => SymbolsType.Portable;

    public IManagedSymbolMethod GetMethod(uint token) => myMethods.TryGetValue(token, out var method) ? method : null;

    /// <summary>
    /// The first document whose URL matches exactly, ignoring case; null when none does.
    /// </summary>
    public IManagedSymbolDocument GetDocument(ISymbolUrl symbolUrl) =>
      myDocuments.FirstOrDefault(x => string.Equals(x.Url.OriginUrl, symbolUrl.OriginUrl, StringComparison.OrdinalIgnoreCase));

    /// <summary>The document whose path ends with the most of the user's path's folders.</summary>
    public IManagedSymbolDocument GetDocument(IUserDebugPath userPath)
    {
      var nearest = DebugPathsUtils.GetNearestPath(userPath.Path, myDocuments.Select(x => x.Url.OriginUrl));
      // Picks the document whose URL is the chosen string, compared ordinally.
      return nearest == null ? null : myDocuments.First(x => x.Url.OriginUrl == nearest);
    }

    private sealed class Document : IManagedSymbolDocument
    {
      public Document(IManagedSymbolUrl url) => Url = url;
      public IManagedSymbolUrl Url { get; }
      public DebugDataOrigin Origin => DebugDataOrigin.ManagedPdb;
      public byte[] Checksum { get; init; }
      /// <summary>
      /// Filled by the constructor with every method that has a sequence point in this document.
      /// </summary>
      public readonly List<IManagedSymbolMethod> MethodList = new();
      public IReadOnlyList<IManagedSymbolMethod> Methods => MethodList;
      public override string ToString() => Url.OriginUrl;
    }

    private sealed class Method : IManagedSymbolMethod
    {
      public Method(uint token, StateMachineHoistedLocalScopes scopes)
      {
        Token = token;
        StateMachineHoistedLocalScopes = scopes;
      }

      public uint Token { get; }
      public StateMachineHoistedLocalScopes StateMachineHoistedLocalScopes { get; }
      public uint? KickoffMethod { get; init; }
      public AsyncMethodSteppingInformationData AsyncMethodSteppingInformation { get; init; }
      public ISet<IManagedImport> Imports { get; init; }
      public ISet<IManagedImport> GetImports() => Imports;
      /// <summary>
      /// Filled by the constructor in the order the method's sequence points first reach each
      /// document.
      /// </summary>
      public readonly List<IManagedSymbolDocument> DocumentList = new();
      public readonly List<SequencePoint> Points = new();
      public IReadOnlyList<IManagedSymbolDocument> Documents => DocumentList;
      public IReadOnlyList<IManagedSequencePoint> SequencePoints => Points;
      public override string ToString() => $"0x{Token:X8}";
    }

    private sealed class SequencePoint : IManagedSequencePoint
    {
      private readonly System.Reflection.Metadata.SequencePoint myPoint;

      public SequencePoint(System.Reflection.Metadata.SequencePoint point, Document document)
      {
        myPoint = point;
        OwnDocument = document;
      }

      /// <summary>
      /// Typed as the reader's own Document so the constructor can add to its MethodList without a
      /// cast.
      /// </summary>
      public Document OwnDocument { get; }

      public int StartLine => myPoint.StartLine;
      public int EndLine => myPoint.EndLine;
      public int StartColumn => myPoint.StartColumn;
      public int EndColumn => myPoint.EndColumn;
      public int Offset => myPoint.Offset;
      public bool IsHidden => myPoint.IsHidden;
      public IManagedSymbolDocument Document => OwnDocument;
      public override string ToString() => $"{Document}:{StartLine}:{StartColumn} IL_{Offset:X4}";
    }
  }
}
