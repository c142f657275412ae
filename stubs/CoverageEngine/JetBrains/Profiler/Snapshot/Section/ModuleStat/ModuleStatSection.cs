// Stand-in for the profiler's section of module statistics: the modules loaded in each profiled
// process, by its process id.
using System.Collections.Generic;
using System.IO;
using JetBrains.Profiler.Snapshot.Interface.Section.ModuleStat;

namespace JetBrains.Profiler.Snapshot.Section.ModuleStat
{
  public sealed class ModuleStatSection : ISectionData
  {
    public Dictionary<int, List<ModuleLoadInfo>> Entries { get; } = new Dictionary<int, List<ModuleLoadInfo>>();

    public void Read(BinaryReader reader)
    {
      for (var processes = reader.ReadInt32(); processes > 0; processes--)
      {
        var modules = new List<ModuleLoadInfo>();
        Entries[reader.ReadInt32()] = modules;
        for (var count = reader.ReadInt32(); count > 0; count--)
          modules.Add(new ModuleLoadInfo(reader.ReadBoolean() ? reader.ReadString() : null, (ModuleStatFlags)reader.ReadInt32()));
      }
    }

    public void Write(BinaryWriter writer)
    {
      writer.Write(Entries.Count);
      foreach (var entry in Entries)
      {
        writer.Write(entry.Key);
        writer.Write(entry.Value.Count);
        foreach (var module in entry.Value)
        {
          writer.Write(module.AssemblyName != null);
          if (module.AssemblyName != null) writer.Write(module.AssemblyName);
          writer.Write((int)module.Flags);
        }
      }
    }
  }
}
