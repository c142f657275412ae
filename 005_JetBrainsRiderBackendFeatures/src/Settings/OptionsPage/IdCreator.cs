/*
 * Assigns increasing integer ids, starting at 1, to code style entries and records each one in a
 * map. GetMap returns the live dictionary, not a copy.
 */
using System.Collections.Generic;
using JetBrains.MelbeTra.Feature.Services.OptionPages.CodeStyle.ViewModels;

namespace JetBrains.Rider.Backend.Features.Settings.OptionsPage
{
  internal class IdCreator
  {
    private readonly Dictionary<int, ICodeStyleEntry> myMap = new Dictionary<int, ICodeStyleEntry>();
    private int myNextId = 1;

    public int GetId(ICodeStyleEntry entry)
    {
      var id = myNextId;
      myNextId++;
      myMap[id] = entry;
      return id;
    }

    public Dictionary<int, ICodeStyleEntry> GetMap()
    {
      return myMap;
    }
  }
}
