// Stand-in for the vendor platform's TODO items index of a solution, over the documents that the backend holds: the items are the matches of the patterns of the settings in a document's text (the stand-in does no language analysis, so it matches the whole text, not only the comments); a change of a document or of the patterns tells of the files whose items changed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using JetBrains.Application.Settings;
using JetBrains.Collections.Viewable;
using JetBrains.DocumentModel;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Psi;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.Util;
using JetBrains.Util.DataStructures;

namespace JetBrains.MelbeTra.Feature.Services.TodoItems
{
  [SolutionComponent]
  public class PrimaryTodoManager : IPrimaryTodoManager
  {
    private readonly ISolution mySolution;
    private readonly IContextBoundSettingsStore mySettings;
    private readonly List<IPsiSourceFile> myFiles = new List<IPsiSourceFile>();

    public PrimaryTodoManager(Lifetime lifetime, ISolution solution, DocumentHostBase documentHost, ISettingsStore settingsStore, ILogger logger)
    {
      mySolution = solution;
      mySettings = settingsStore.BindToContextTransient(ContextRange.ApplicationWide);
      documentHost.OpenedDocuments.View(lifetime, (documentLifetime, _, document) =>
      {
        var sourceFile = document.GetPsiSourceFile(solution);
        if (sourceFile == null) return;
        lock (myFiles) myFiles.Add(sourceFile);
        documentLifetime.OnTermination(() => { lock (myFiles) myFiles.Remove(sourceFile); });
        EventHandler<JetBrains.DataFlow.EventArgs<JetBrains.DocumentModel.DocumentChange>> changed = (_, _) => FilesWereUpdated.Fire(new[] { sourceFile });
        document.DocumentChanged += changed;
        documentLifetime.OnTermination(() => document.DocumentChanged -= changed);
        FilesWereUpdated.Fire(new[] { sourceFile });
      });
      settingsStore.AdviseChange(lifetime, settingsStore.Schema.GetKey<TodoSettings>(), () =>
      {
        IPsiSourceFile[] files;
        lock (myFiles) files = myFiles.ToArray();
        if (files.Length > 0) FilesWereUpdated.Fire(files);
      });
    }

    public TodoRegexMatcher[] Matchers =>
      mySettings.EnumIndexedKeys<GuidIndex, TodoPatternsSettings>(mySettings.Schema.GetIndexedKey<TodoPatternsSettings>())
        .Where(pattern => !string.IsNullOrEmpty(pattern.Second.Pattern) && IsValidRegex(pattern.Second.Pattern))
        .Select(pattern => new TodoRegexMatcher(pattern.First.Guid, pattern.Second.Name, pattern.Second.Pattern, pattern.Second.CaseSensitive))
        .ToArray();

    public IEnumerable<ChunkHashMap<IPsiSourceFile, List<ITodoItem>>> AllItems
    {
      get
      {
        var map = new ChunkHashMap<IPsiSourceFile, List<ITodoItem>>();
        lock (myFiles)
          foreach (var file in myFiles) map[file] = GetItemsForFile(file).ToList();
        return new[] { map };
      }
    }

    public IEnumerable<ITodoItem> GetItemsForFile(IPsiSourceFile sourceFile)
    {
      var text = sourceFile.Document?.GetText() ?? "";
      return Matchers.SelectMany(matcher => matcher.Regex.Matches(text).Select(match => (ITodoItem)new Item(matcher.Id, new TextRange(match.Index, match.Index + match.Length))))
        .OrderBy(item => item.TextRange.StartOffset).ToList();
    }

    public ISignal<ICollection<IPsiSourceFile>> FilesWereUpdated { get; } = new Signal<ICollection<IPsiSourceFile>>();

    private static bool IsValidRegex(string pattern)
    {
      try
      {
        _ = new Regex(pattern);
        return true;
      }
      catch (ArgumentException)
      {
        return false;
      }
    }

    private sealed class Item : ITodoItem
    {
      public Item(Guid patternId, TextRange range)
      {
        PatternId = patternId;
        TextRange = range;
      }

      public Guid PatternId { get; }
      public TextRange TextRange { get; }
    }
  }
}
