/*
 * Stores a set of file or project-item names as the keys of an indexed settings entry, each with a
 * computed value. On Add and Remove, MangleName turns a name typed by the user into a persistent
 * project-item ID. When the names are listed, UnmangleName turns the IDs back into readable text.
 * An optional filter hides entries whose stored value it rejects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using JetBrains.Annotations;
using JetBrains.Application.Settings;
using JetBrains.Application.UI.Options;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.UI;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Util;

// MelbeTra disable once CheckNamespace
namespace JetBrains.Rider.Backend.Features.Settings.OptionsPage.SimpleOptions
{
  public class FileSetStoreImpl<TSettingsKey, TStoredValue> : IFileSetStore
  {
    readonly OptionsSettingsSmartContext myContext;
    readonly ISolution mySolution;
    readonly Expression<Func<TSettingsKey, IIndexedEntry<string, TStoredValue>>> mySettingsKey;
    readonly Func<string, TStoredValue> myValueCompute;
    [CanBeNull] readonly Func<TStoredValue, bool> myFilter;

    public FileSetStoreImpl(OptionsSettingsSmartContext context,
      ISolution solution,
      Expression<Func<TSettingsKey, IIndexedEntry<string, TStoredValue>>> settingsKey,
      Func<string, TStoredValue> valueCompute,
      Func<TStoredValue, bool> filter = null)
    {
      myContext = context;
      mySolution = solution;
      mySettingsKey = settingsKey;
      myValueCompute = valueCompute;
      myFilter = filter;
    }

    [ItemNotNull]
    public IEnumerable<string> EnumerateIndexes()
    {
      // ToList runs the whole query inside the read lock. A lazy sequence would resolve project
      // items only after the lock had been released.
      using (ReadLockCookie.Create())
        return myContext
          .EnumerateIndexedEntry(mySettingsKey)
          .Where(it => myFilter == null || myFilter(it.Second))
          .SelectNotNull(c => UnmangleName(c.First))
          .ToList();
    }

    [CanBeNull]
    private string UnmangleName(string itemName)
    {
      var projectItem = mySolution.FindElementByPersistentID(itemName) as IProjectItem;
      if (projectItem != null)
        return ChooseProjectItemController.PresentInternal(projectItem);
      // A key that resolves to no project item is kept as-is only if it parses to a non-empty
      // relative path. Otherwise it returns null, and SelectNotNull drops it from the listing.
      return RelativePath.TryParse(itemName) != RelativePath.Empty ? itemName : null;
    }

    public void Add(string index)
    {
      index = MangleName(index);
      // The value is computed from the mangled key, so myValueCompute receives the persistent ID
      // whenever the name matched a project item.
      myContext.SetIndexedValue(mySettingsKey, index, myValueCompute(index));
    }

    private string MangleName(string index)
    {
      using (ReadLockCookie.Create())
      {
        var projectItem = ChooseProjectItemController.ParseItemName(mySolution, index);
        // A name that matches no project item is stored exactly as typed.
        if (projectItem != null) index = projectItem.GetPersistentID();
      }

      return index;
    }

    public void Remove(string index)
    {
      // Remove mangles the name the same way Add does, so it removes the key that Add wrote.
      index = MangleName(index);
      myContext.RemoveIndexedValue(mySettingsKey, index);
    }
  }
}
