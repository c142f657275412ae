/*
 * Keeps a set of files or project items as the string keys of an indexed settings entry. Add
 * mangles a displayed name into a stored key and writes the value computed from that key.
 * EnumerateIndexes reverses the mapping, turning stored keys back into displayed names. Remove
 * deletes the mangled key. In RelativePath mode it also deletes every project item key that
 * displays as the same path. The optional filter hides entries whose value it rejects from both
 * enumeration and that removal pass.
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
using JetBrains.Util.Interop;

namespace JetBrains.Rider.Backend.Features.Settings.OptionsPage.SimpleOptions
{
  public class FileSetStoreImpl<TSettingsKey, TStoredValue> : IFileSetStore
  {
    private readonly OptionsSettingsSmartContext myContext;
    private readonly ISolution mySolution;
    private readonly Expression<Func<TSettingsKey, IIndexedEntry<string, TStoredValue>>> mySettingsKey;
    /// <summary>
    /// Receives the mangled key, such as a persistent ID, not the text the user entered.
    /// </summary>
    private readonly Func<string, TStoredValue> myValueCompute;
    [CanBeNull] private readonly Func<TStoredValue, bool> myFilter;
    public FileSetStoreItemType ItemType { get; }

    public FileSetStoreImpl(OptionsSettingsSmartContext context, ISolution solution,
      Expression<Func<TSettingsKey, IIndexedEntry<string, TStoredValue>>> settingsKey,
      Func<string, TStoredValue> valueCompute,
      Func<TStoredValue, bool> filter = null,
      FileSetStoreItemType itemType = FileSetStoreItemType.ProjectModelElement)
    {
      myContext = context;
      mySolution = solution;
      mySettingsKey = settingsKey;
      myValueCompute = valueCompute;
      myFilter = filter;
      ItemType = itemType;
    }

    private IEnumerable<KeyValuePair<string, TStoredValue>> EnumEntries()
    {
      // With no filter, every entry passes.
      return myContext.EnumIndexedEntries(mySettingsKey)
                      .Where(it => myFilter == null || myFilter(it.Value));
    }

    [ItemNotNull]
    public IEnumerable<string> EnumerateIndexes()
    {
      // The read lock covers project model lookups in UnmangleName. ToHashSet runs the lazy query
      // inside the using block, so the lookups happen while the lock is held. Keys that display
      // the same collapse into one name.
      using (ReadLockCookie.Create())
      {
        return EnumEntries()
          .SelectNotNull(c => UnmangleName(c.Key))
          .ToHashSet();
      }
    }

    private string UnmangleProjectItem(IProjectItem item)
    {
      // Items outside the solution directory produce a null or empty relative path, so they fall
      // back to the controller's presentation.
      if (ItemType == FileSetStoreItemType.RelativePath)
      {
        var relativePath = item.Location.TryMakeRelativeTo(mySolution.SolutionDirectory);
        if (relativePath != null && !relativePath.IsEmpty)
          return relativePath.FullPath;
      }

      return ChooseProjectItemController.PresentInternal(item);
    }

    [CanBeNull]
    private string UnmangleName(string itemName)
    {
      // A key is first tried as a persistent ID. If that fails, a non-empty relative path is
      // returned unchanged. Anything else yields null.
      var item = mySolution.FindElementByPersistentID(itemName) as IProjectItem;
      if (item != null)
        return UnmangleProjectItem(item);

      if (RelativePath.TryParse(itemName) != RelativePath.Empty)
        return itemName;

      return null;
    }

    public void Add(string index)
    {
      // The value is computed from the mangled key, so myValueCompute sees the stored form.
      index = MangleName(index);
      myContext.SetIndexedValue(mySettingsKey, index, myValueCompute(index));
    }

    private string MangleName(string index)
    {
      // Only ProjectModelElement mode converts names to persistent IDs. If the name resolves to no
      // item, it is stored as typed. In RelativePath mode, names are always stored unchanged.
      if (ItemType == FileSetStoreItemType.ProjectModelElement)
      {
        using (ReadLockCookie.Create())
        {
          IProjectItem item = ChooseProjectItemController.ParseItemName(mySolution, index);
          if (item != null)
            index = item.GetPersistentID();
        }
      }

      return index;
    }

    public void Remove(string index)
    {
      // In this mode one path can be stored under the path itself or under a project item's
      // persistent ID. Example: a key holding the ID of a file whose path relative to the solution
      // is src/a.cs is also removed by Remove("src/a.cs"). Entries rejected by the filter are not
      // matched in this second pass.
      if (ItemType == FileSetStoreItemType.RelativePath)
      {
        using (WriteLockCookie.Create())
        {
          myContext.RemoveIndexedValue(mySettingsKey, index);
          foreach (string key in EnumEntries()
            .Where(it =>
            {
              var item = mySolution.FindElementByPersistentID(it.Key) as IProjectItem;
              return item != null && UnmangleProjectItem(item) == index;
            })
            .Select(it => it.Key))
            myContext.RemoveIndexedValue(mySettingsKey, key);
        }
      }
      else
        myContext.RemoveIndexedValue(mySettingsKey, MangleName(index));
    }
  }
}
