using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.Application.Threading.Tasks;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.IDE.UI.Extensions;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Base;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Feature.Services.TodoItems;
using JetBrains.MelbeTra.Psi.Caches;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Media;

namespace JetBrains.Rider.Backend.Features.Todo
{
  [SolutionComponent]
  public class TodoSettingsHost
  {
    private readonly Lifetime myLifetime;
    private readonly ISolution mySolution;
    private readonly IShellLocks myLocks;
    private readonly IPrimaryTodoManager myPrimaryTodoManager;
    private readonly IContextBoundSettingsStore myBoundSettingsStore;
    private readonly IViewableProperty<TodoPatterns> myTodoSettings;
    private readonly Dictionary<Guid, string> myBackendToFrontendIdMap = new Dictionary<Guid, string>();
    private bool myIsUpdatingFromBackend;

    public TodoSettingsHost(Lifetime lifetime, ISettingsStore settingsStore, ISolution solution, IShellLocks locks,
      IPrimaryTodoManager primaryTodoManager)
    {
      myLifetime = lifetime;
      mySolution = solution;
      myLocks = locks;
      myPrimaryTodoManager = primaryTodoManager;
      myBoundSettingsStore = settingsStore.BindToContextLive(lifetime, ContextRange.ApplicationWide);
      myTodoSettings = solution.GetProtocolSolution().GetTodoModel().TodoPatterns;

      // Groups incoming fires over a 500 ms interval before raising Outgoing. The FireIncoming
      // call just below schedules the first sync during construction.
      var syncEvent = new FreeThreadedGroupingEvent(lifetime, locks.Tasks, default(GroupingEventProlongation),
        TimeSpan.FromMilliseconds(500));
      syncEvent.Outgoing.Advise(lifetime, SyncPatterns);
      syncEvent.FireIncoming();

      HandleModelChange();

      settingsStore.AdviseChange(lifetime, settingsStore.Schema.GetKey<TodoSettings>(), () =>
      {
        syncEvent.FireIncoming();
      });
    }

    [CanBeNull]
    public string GetProtocolPatternId(Guid backendId)
    {
      // Returns null when the id is not in the map, for example before UpdatePatternMapping has
      // run.
      return myBackendToFrontendIdMap.TryGetValue(backendId);
    }

    private void HandleModelChange()
    {
      myTodoSettings.Advise(myLifetime, patterns =>
      {
        // Skips writes that SyncPatterns made itself; without this, each sync from settings would
        // be written straight back to settings.
        if (myIsUpdatingFromBackend)
          return;
        
        var indexedKey = myBoundSettingsStore.Schema.GetIndexedKey<TodoPatternsSettings>();
        // Every existing pattern entry is deleted first, so afterwards the settings hold exactly
        // the model's patterns, each under a new GUID index.
        foreach (var existing in myBoundSettingsStore.EnumIndexedKeys<GuidIndex, TodoPatternsSettings>(indexedKey))
        {
          myBoundSettingsStore.DeleteIndexedKey(indexedKey, new Dictionary<SettingsKey, object>()
          {
            {indexedKey, existing.First}
          });
        }

        foreach (var pattern in patterns.Patterns)
        {
          // Comment matching is always on, and string and identifier matching are off. Name is set
          // from the pattern text, and the URL pattern is emptied.
          var settings = new TodoPatternsSettings()
          {
            MatchComments = true,
            MatchStrings = false,
            MatchIdentifiers = false,
            CaseSensitive = pattern.CaseSensitive,
            Color = pattern.Color.ToColor(),
            Name = pattern.Pattern,
            Pattern = pattern.Pattern,    
            UrlPattern = string.Empty,
            TodoIconStyle = pattern.IconStyle.ToBackend()
          };
          
          var index = GuidIndex.NewGuid();
          var indices = new Dictionary<SettingsKey, object>() {{indexedKey, index}};
          myBoundSettingsStore.CreateIndexedKey(indexedKey, indices);
          myBoundSettingsStore.SetKey(indexedKey, settings, indices);
        }

        // Rebuilds the matcher id map once, the first time the PSI caches report idle within this
        // component's lifetime.
        mySolution.GetComponent<IPsiCachesState>().IsIdle.WhenTrueOnce(myLifetime, UpdatePatternMapping
        );
      });
    }

    private void SyncPatterns()
    {
      myLocks.AssertNonMainThread();

      var indexedKey = myBoundSettingsStore.Schema.GetIndexedKey<TodoPatternsSettings>();
      var patterns = new List<TodoPattern>();
      
      foreach (var existing in myBoundSettingsStore.EnumIndexedKeys<GuidIndex, TodoPatternsSettings>(indexedKey))
      {
        var patternsSettings = existing.Second;
        var color = ColorsWinEx.ToJetRgbaColor(patternsSettings.Color).ToModel();
        var pattern = new TodoPattern(patternsSettings.Name, patternsSettings.Pattern, patternsSettings.CaseSensitive, 
          patternsSettings.TodoIconStyle.ToModel(), color);
        patterns.Add(pattern);
      }

      var todoPatterns = new TodoPatterns(patterns);

      myLocks.ExecuteOrQueue(myLifetime, "Update TODO patterns in protocol", () =>
      {
        // Writes the model when it has no value yet or the lists differ. The cookie marks the
        // write as coming from settings, so HandleModelChange ignores it.
        if (!myTodoSettings.HasValue() || HasChanges(todoPatterns.Patterns, myTodoSettings.Value.Patterns))
        {
          using (new UpdateFromModelCookie(this))
            myTodoSettings.Value = todoPatterns;
        }
        
        // Runs even when nothing changed, so the id map follows the manager's current matchers
        // after every settings sync.
        UpdatePatternMapping();
      });
    }

    public void UpdatePatternMapping()
    {
      myBackendToFrontendIdMap.Clear();
      var matchers = myPrimaryTodoManager.Matchers;
      foreach (var matcher in matchers)
      {
        myBackendToFrontendIdMap[matcher.Id] = matcher.Name;
      }
    }

    private bool HasChanges(List<TodoPattern> patternsA, List<TodoPattern> patternsB)
    {
      // Both lists are sorted in place by pattern text using ordinal comparison, so order does not
      // matter: [B, A] and [A, B] compare equal. Name is not compared.
      patternsA.Sort((a, b) => string.Compare(a.Pattern, b.Pattern, StringComparison.Ordinal));
      patternsB.Sort((a, b) => string.Compare(a.Pattern, b.Pattern, StringComparison.Ordinal));

      if (patternsA.Count != patternsB.Count)
        return true;

      for (var i = 0; i < patternsA.Count; i++)
      {
        var patternA = patternsA[i];
        var patternB = patternsB[i];

        if (patternA.CaseSensitive != patternB.CaseSensitive)
          return true;

        if (!Equals(patternA.Color, patternB.Color))
          return true;

        if (!Equals(patternA.IconStyle, patternB.IconStyle))
          return true;

        if (!Equals(patternA.Pattern, patternB.Pattern))
          return true;
      }

      return false;
    }


    /// <summary>
    /// Sets the owner's myIsUpdatingFromBackend on creation and clears it on Dispose, so a using
    /// block limits the flag to one model write.
    /// </summary>
    private class UpdateFromModelCookie : IDisposable
    {
      private readonly TodoSettingsHost myOwner;

      public UpdateFromModelCookie(TodoSettingsHost owner)
      {
        myOwner = owner;
        myOwner.myIsUpdatingFromBackend = true;
      }

      public void Dispose()
      {
        myOwner.myIsUpdatingFromBackend = false;
      }
    }
  }
}
