/*
 * Wraps a DiaSymReader ISymUnmanagedReader5 as a managed symbol reader and builds document, method
 * and scope wrappers only when they are asked for. Documents are cached by name and by method
 * token. Create checks that the native reader works before constructing one, and it attaches a
 * lazily built fallback reader. That fallback is used when native lookups for a method's documents
 * or import scopes fail. After an Edit and Continue delta is applied, Reset clears the caches so
 * that later lookups read the updated symbol store.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;
using Debugger.Common.EnC;
using Debugger.Common.PathResolution;
using Debugger.Common.Utils;
using JetBrains.Annotations;
using JetBrains.Diagnostics;
using JetBrains.Diagnostics.StringInterpolation;
using JetBrains.Lifetimes;
using JetBrains.Metadata.Utils.PE.Directories;
using JetBrains.Util;
using JetBrains.Util.Logging;
using Microsoft.DiaSymReader;

namespace Debugger.Common.ManagedSymbols.UnmangedSymbols
{
  public class SymManagedReader : ManagedSymbolReaderBase
  {
    [NotNull] private readonly ISymUnmanagedReader5 myReader;
    /// <summary>
    /// Documents per method token, filled by GetDocumentsForMethod and cleared by Reset.
    /// </summary>
    private readonly ConcurrentDictionary<uint, IReadOnlyList<IManagedSymbolDocument>> myDocumentsInMethods;
    /// <summary>
    /// Keys are compared ignoring case under the invariant culture, so names that differ only in
    /// case share one entry. Both GetManagedDocument overloads fill this cache. A null result from
    /// their factories is stored too, so a miss keeps returning null until Reset.
    /// </summary>
    private readonly ConcurrentDictionary<string, SymManagedDocument> myNameToDocuments;
    private readonly Lazy<IManagedSymbolReader> myLazyFallBackReader;

    private IReadOnlyList<IManagedSymbolDocument> myDocuments;

    private SymManagedReader([NotNull] ISymUnmanagedReader5 reader, [NotNull] IPathResolutionManager pathResolutionManager, DebugInfoType type,
      Lazy<IManagedSymbolReader> lazyFallBackReader, IEnumerable<string> documentNames, Lifetime lifetime, ILogger logger, ISymbolModuleInfo moduleInfo)
      : base(logger,
        documentNames, pathResolutionManager, moduleInfo, lifetime, type == DebugInfoType.IMAGE_DEBUG_TYPE_CODEVIEW ? SymbolsType.Windows : SymbolsType.Portable)
    {
      myReader = reader;
      Type = type;
      myLazyFallBackReader = lazyFallBackReader;
      myDocumentsInMethods = new ConcurrentDictionary<uint, IReadOnlyList<IManagedSymbolDocument>>();
      myNameToDocuments = new ConcurrentDictionary<string, SymManagedDocument>(StringComparer.InvariantCultureIgnoreCase);
    }

    [NotNull]
    public static SymManagedReader Create([NotNull] ISymUnmanagedReader5 reader, [NotNull] IPathResolutionManager pathConverter,
      DebugInfoType type, [NotNull] Func<IManagedSymbolReader> fallBackReaderFactory, Lifetime lifetime, ILogger logger, [CanBeNull] ISymbolModuleInfo moduleInfo)
    {
      var documents = reader.GetDocuments();
      // A pdb with no documents is rejected here so that the caller can turn to another reader.
      if (CollectionUtil.IsEmpty(documents)) throw new DiaSymReaderException("Documents is empty");
      try
      {
        // This call only probes the reader. Any failure is rethrown as DiaSymReaderException, the
        // type the factory logs as a warning before using the fallback.
        reader.GetMethodsInDocument(documents.First());
      }
      catch (Exception e)
      {
        throw new DiaSymReaderException("Failed to read pdb using DiaSymReaders", e);
      }

      // Select is deferred, so GetName runs only when the base class enumerates the sequence.
      var documentNames = documents.Select(document => document.GetName());

      // The fallback factory runs at most once through Lazy. If it throws, the error is logged and
      // null becomes the cached value, so later calls return null without retrying.
      var lazyFallBackReader = new Lazy<IManagedSymbolReader>(() =>
      {
        try
        {
          return fallBackReaderFactory();
        }
        catch (Exception e)
        {
          logger.Error(e, "Failed to create fallback symbol reader");
          return null;
        }
      });
      return new SymManagedReader(reader, pathConverter, type, lazyFallBackReader, documentNames, lifetime, logger, moduleInfo);
    }

    protected override void Reset()
    {
      base.Reset();
      myNameToDocuments.Clear();
      myDocumentsInMethods.Clear();
      myDocuments = null;
    }

    public override bool TryUpdateReader(EnCDelta enCDelta)
    {
      try
      {
        // SymbolParser derives the line deltas from the EnC delta. The pdb delta and those deltas
        // are applied first, and then each method's disjoint line deltas are applied separately.
        var symbolParser = new SymbolParser(myReader, enCDelta);

        var encUpdate = myReader as ISymUnmanagedEncUpdate;
        Assertion.Assert(encUpdate != null, "encUpdate != null");

        var stream = new MemoryStream(enCDelta.PdbDelta).WithLifetime(Lifetime);
        encUpdate.UpdateSymbolStore2(SymUnmanagedStreamFactory.CreateStream(stream), symbolParser.LineDeltas.ToArray(), symbolParser.LineDeltas.Count);
        foreach (var pair in symbolParser.DisjointLineDeltas)
        {
          encUpdate.UpdateMethodLines(pair.Key, pair.Value, pair.Value.Length);
        }

        EncApplied = true;
        // Resetting only after every update call has succeeded drops documents and method lists
        // built from the old store. If any call throws, EncApplied is left unchanged and the
        // method returns false.
        Reset();

        return true;
      }
      catch (Exception e)
      {
        Logger.Error(e, "Failed to update reader");
        return false;
      }
    }

    public DebugInfoType Type { get; }

    public bool EncApplied { get; private set; }

    protected override IManagedSymbolDocument GetDocumentImpl(ISymbolUrl url)
    {
      return GetManagedDocument(url);
    }

    protected override IManagedSymbolMethod GetMethodImpl(uint token)
    {
      var method = myReader.GetMethod((int) token);
      if (method == null) return null;
      return new SymManagedMethod(method, this);
    }

    protected override IReadOnlyList<IManagedSymbolDocument> GetDocumentsImpl()
    {
      // The array is built on the first call and reused afterwards. These documents carry a null
      // url and are not entered into myNameToDocuments.
      return myDocuments ?? (myDocuments = myReader.GetDocuments().Select(x => new SymManagedDocument(x, this, null)).ToArray());
    }

    protected override T TryGetUnmanagedReaderImpl<T>()
    {
      // Returns null when the native reader does not implement T.
      return myReader is T ? (T) myReader : null;
    }

    [CanBeNull]
    internal IManagedSymbolReader TryGetFallBackReader()
    {
      return myLazyFallBackReader.Value;
    }

    internal IReadOnlyList<SymManagedMethod> GetMethodsForDocument([NotNull] ISymUnmanagedDocument document)
    {
      return myReader.GetMethodsInDocument(document).Select(x => new SymManagedMethod(x, this)).ToArray();
    }

    internal IReadOnlyList<IManagedSymbolDocument> GetDocumentsForMethod(uint token)
    {
      // Under contention GetOrAdd may run ReadDocumentsForMethod more than once, but it stores and
      // returns a single result.
      return myDocumentsInMethods.GetOrAdd(token, ReadDocumentsForMethod);
    }

    internal SymManagedDocument GetManagedDocument(ISymbolUrl symbolUrl)
    {
      // Keyed by OriginUrl. Each native document name is compared against the url by the path
      // resolution manager, and the first match wins.
      return myNameToDocuments.GetOrAdd(symbolUrl.OriginUrl, _ =>
      {
        foreach (var aDocument in myReader.GetDocuments())
        {
          if (pathResolutionManager.Compare(symbolUrl, aDocument.GetName()))
            return new SymManagedDocument(aDocument, this, symbolUrl);
        }
        return null;
      });
    }

    internal SymManagedDocument GetManagedDocument(ISymUnmanagedDocument document)
    {
      var name = document.GetName();
      // Shares the cache with the url overload, so an entry keyed by OriginUrl and one keyed by
      // the native name can exist for the same document.
      return myNameToDocuments.GetOrAdd(name, url =>
      {
        return document == null ? null : new SymManagedDocument(document, this, null);
      });
    }

    private IReadOnlyList<IManagedSymbolDocument> ReadDocumentsForMethod(uint token)
    {
      // The native lookup is retried up to 10 times. Any exception, including running out of
      // retries, switches to the fallback reader's documents for the token, or to an empty list.
      // Whatever is returned is cached by GetDocumentsForMethod.
      var retryingCount = 10;
      try
      {
        var method = myReader.GetMethod((int) token);
        var documents = method.GetDocumentsForMethodWithRetrying(retryingCount);

        return documents.Select(GetManagedDocument).ToArray();
      }
      catch (Exception e)
      {
        Logger.Error(e, $"Failed to get documents for method: {token}. retryingCount={retryingCount}. Use fallback reader");
        var fallBackReader = TryGetFallBackReader();
        if (fallBackReader is null)
        {
          Logger.Error("Fallback reader is null");
          return EmptyList<IManagedSymbolDocument>.Instance;
        }
        return fallBackReader.GetMethod(token)?.Documents ?? EmptyList<IManagedSymbolDocument>.Instance;
      }
    }
  }
}
