using System;
using System.Text;
using JetBrains.Annotations;
using JetBrains.Application.FileSystemTracker;
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.DocumentModel;
using JetBrains.IDE;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Text;

namespace JetBrains.Rider.Backend.Features.Documents;

/// <summary>
/// Resolves the text encoding of a file from per-file settings, falling back to the default
/// encoding, and invalidates a file when its setting changes.
/// </summary>
[SolutionComponent(Instantiation.ContainerAsyncAnyThreadSafe)]
public class RiderFileEncodingProvider : IFileEncodingProvider
{
  private readonly SettingsModel mySettingsModel;
  private readonly FileSystemTrackerImpl myFileSystemTracker;
  private readonly ILogger myLogger;

  public RiderFileEncodingProvider(Lifetime lifetime, [NotNull] IShellLocks shellLocks, [NotNull] SettingsModel settingsModel,
    [NotNull] FileSystemTrackerImpl fileSystemTracker, [NotNull] ILogger logger)
  {
    mySettingsModel = settingsModel;
    myFileSystemTracker = fileSystemTracker;
    myLogger = logger;
    // Subscription is queued through the shell locks rather than done in the constructor, so
    // advising the settings map runs under the expected threading context and stops with the
    // lifetime.
    shellLocks.ExecuteOrQueueEx(lifetime, GetType().Name, () =>
    {
      myLogger.Trace("Advise() on file encoding changes");
      mySettingsModel.FileEncodings.Advise(lifetime, UpdateFileEncoding);
    });
  }

  private void InvalidateFile([NotNull] VirtualFileSystemPath path)
  {
    // The trie holds just the one changed path; dispatching it makes the file system tracker treat
    // that file as modified so it is reloaded with the new encoding.
    var trie = new FileSystemEventPathTrie(myLogger, _ => false);
    trie.Add(path);
    myLogger.Trace($"Encoding for '{path.FullPath}' has changed, dispatching FileSystemChange");
    myFileSystemTracker.DispatchChange(trie);
  }

  /// <summary>
  /// Any map event, whether add, update or remove, invalidates the file, since each of them can
  /// change the resolved encoding.
  /// </summary>
  private void UpdateFileEncoding(MapEvent<RdPath, DocumentEncoding> mapEvent)
  {
    var filePath = mapEvent.Key.FromRd();
    InvalidateFile(filePath);
  }

  public Encoding GetEncodingForFile(VirtualFileSystemPath filePath)
  {
    // A file with no explicit setting uses the default encoding; if that default is unset too,
    // Convert receives null and the result is null.
    if (!mySettingsModel.FileEncodings.TryGetValue(filePath.ToRd(), out var encoding)) { return Convert(mySettingsModel.DefaultEncoding.Maybe.ValueOrDefault); }
    return Convert(encoding);
  }

  [CanBeNull]
  private Encoding Convert([CanBeNull] DocumentEncoding documentEncoding)
  {
    if (documentEncoding == null) return null;
    // UTF-16 and UTF-32 without a Be suffix map to little-endian. Unknown types give null rather
    // than throwing.
    return documentEncoding.Type switch
    {
      DocumentEncodingType.ASCII => Encoding.ASCII,
      DocumentEncodingType.ISO88591 => GetEncodingByNameOrNull("ISO-8859-1"),
      DocumentEncodingType.UTF8 when documentEncoding.WithBom => EncodingUtil.Utf8WithBom,
      DocumentEncodingType.UTF8 => EncodingUtil.Utf8NoBom,
      DocumentEncodingType.UTF16 when documentEncoding.WithBom => EncodingUtil.Utf16LittleEndianWithBom,
      DocumentEncodingType.UTF16 => EncodingUtil.Utf16LittleEndianNoBom,
      DocumentEncodingType.UTF16Be when documentEncoding.WithBom => EncodingUtil.Utf16BigEndianWithBom,
      DocumentEncodingType.UTF16Be => EncodingUtil.Utf16BigEndianNoBom,
      DocumentEncodingType.UTF32 when documentEncoding.WithBom => EncodingUtil.Utf32LittleEndianWithBom,
      DocumentEncodingType.UTF32 => EncodingUtil.Utf32LittleEndianNoBom,
      DocumentEncodingType.UTF32Be when documentEncoding.WithBom => EncodingUtil.Utf32BigEndianWithBom,
      DocumentEncodingType.UTF32Be => EncodingUtil.Utf32BigEndianNoBom,
      DocumentEncodingType.Other => documentEncoding.Name switch
      {
        "x-UTF-16LE-BOM" => EncodingUtil.Utf16LittleEndianWithBom,
        "X-UTF-32LE-BOM" => EncodingUtil.Utf32LittleEndianWithBom,
        "X-UTF-32BE-BOM" => EncodingUtil.Utf32BigEndianWithBom,
        _ => GetEncodingByNameOrNull(documentEncoding.Name)
      },
      _ => null
    };
  }

  [CanBeNull]
  private Encoding GetEncodingByNameOrNull([NotNull] string encodingName)
  {
    // Any lookup failure is logged as a warning and yields null, so an unsupported encoding name
    // never throws to the caller.
    Encoding encoding = null;
    try
    {
      var codePage = GetCodePageForName(encodingName);
      // A known code page wins over the name, because name lookup resolves some of these names to
      // a different encoding.
      encoding = codePage.HasValue ? Encoding.GetEncoding(codePage.Value) : Encoding.GetEncoding(encodingName);
    }
    catch (Exception exception)
    {
      myLogger.Warn(exception);
    }

    return encoding;
  }

  /// <summary>
  /// Returns null for names that should be looked up by name instead.
  /// </summary>
  private static int? GetCodePageForName([NotNull] string encodingName) =>
    encodingName switch
    {
      //.NET Core switched its behavior and does not support "shift_jis" names anymore
      "windows-31j" => 932,

      //Because of specifics of the name, encoding gets resolved as "wincodepage-874"
      "x-windows-874" => 874,

      //Because of specifics of the name, encoding gets resolved as "bigs5"
      "x-mswin-936" => 936,

      //ksc5601 is an alias, but it resolves as korean
      "x-windows-949" => 949,

      //big5_hkscs is an alias, big5 resolves as chinese traditional
      "x-windows-950" => 950,

      //iso-2022-jp-2003 is a different code page, use original one
      "x-windows-iso2022jp" or "x-windows-50220" => 50220,

      //iso-2022-jp-2004 is a different code page, use original one
      "x-windows-50221" => 50221,

      _ => null
    };
}
