/*
 * Keeps one project file's script in the SQL task host's model for as long as the given lifetime
 * lasts. When the lifetime starts, the file is read from disk and added to the model; each later
 * text change from the RD file adds a fresh script handle through SetText; when the lifetime ends,
 * the file's objects are deleted and its warnings are cleared. Line endings are normalized to CRLF
 * before any text reaches the model, and the last text added is exposed as Text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Diagnostics;
using JetBrains.Extension.StreamEx;
using JetBrains.Lifetimes;
using JetBrains.Util;
using Microsoft.Data.Tools.Schema.Common;
using Microsoft.Data.Tools.Schema.SchemaModel;
using Rider.SqlProj.Worker.Models;

namespace Rider.SqlProj.Worker.Projects.Documents
{
  internal class SqlProjectDocument
  {
    private readonly Lifetime myLifetime;
    public string Path { get; }

    private readonly RdSqlProjectFile myRdSqlProjectFile;
    private readonly SqlProjectState mySqlProjectState;
    private readonly IDictionary<string, string>? myFileProperties;
    private readonly ILog myLog;
    public string? Text { get; private set; }

    public SqlProjectDocument(Lifetime lifetime, RdSqlProjectFile rdSqlProjectFile, SqlProjectState sqlProjectState)
    {
      myLifetime = lifetime;
      myRdSqlProjectFile = rdSqlProjectFile;
      mySqlProjectState = sqlProjectState;
      myFileProperties = RetrieveProperties(rdSqlProjectFile);
      myLog = Log.GetLog<SqlProjectDocument>();
      Path = myRdSqlProjectFile.Path;

      // Bracket runs AddScriptToModel now and RemoveScriptFromModel when the lifetime terminates,
      // so the model entry cannot outlive this document.
      myLifetime.Bracket(AddScriptToModel, RemoveScriptFromModel);
      // Subscribing after the bracket means the text on disk is added before any advised change is
      // handled.
      Subscribe();
    }

    private void Subscribe()
    {
      myRdSqlProjectFile.Text.Change.Advise(myLifetime, SetText);
    }

    private void AddScriptToModel()
    {
      var text = ReadFile(Path)?.Text;

      // A missing, unreadable or empty file adds nothing, and Text stays null until a change
      // arrives.
      if (string.IsNullOrEmpty(text))
      {
        return;
      }

      SetText(text!);
    }

    private void RemoveScriptFromModel()
    {
      mySqlProjectState.SqlTaskHost.ModelBuilder.DeleteObjects(Path);
      // An empty dictionary replaces the file's warning list, which clears its warnings.
      mySqlProjectState.SqlTaskHost.UpdateFileWarningList(Path, new Dictionary<string, string>());
    }

    private DecodedText? ReadFile(string path)
    {
      try
      {
        using var sourceStream = File.OpenRead(path);
        return sourceStream.ReadTextFromStream();
      }
      catch (Exception e)
      {
        // Any exception while opening or decoding is logged as a warning and turned into a null
        // result.
        myLog.Warn(e, $"Document = {path} was not found on a disk");
      }

      return null;
    }

    private static string NormalizeLineEndings(string? text)
    {
      // For example, "a\nb" becomes "a\r\nb".
      return StringUtil.ReplaceNewLines(text, "\r\n");
    }

    private static IDictionary<string, string> RetrieveProperties(RdSqlProjectFile rdSqlProjectFile)
    {
      // Without properties, the shared empty dictionary is used.
      if (rdSqlProjectFile.Properties == null)
      {
        return EmptyDictionary<string, string>.Instance;
      }

      // ToDictionary throws on duplicate property names.
      return rdSqlProjectFile.Properties.ToDictionary(rdSqlProjectProperty => rdSqlProjectProperty.Name,
        rdSqlProjectProperty => rdSqlProjectProperty.Value);
    }

    private void SetText(string text)
    {
      var normalizedText = NormalizeLineEndings(text);
      var createHandler = ScriptHandle.Create(Path, normalizedText, myFileProperties,
        CachedString.ScriptCacheStyle.CacheInMemoryBasedOnThreshold);
      mySqlProjectState.SqlTaskHost.Add(new[] { createHandler });
      // Text is updated only after the host has accepted the new handle.
      Text = normalizedText;
    }
  }
}
