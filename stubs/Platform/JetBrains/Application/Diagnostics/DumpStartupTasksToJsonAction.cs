// Stand-in for the vendor platform's DumpStartupTasksToJsonAction: writes how long the constructor
// of each component of a container took, as JSON.
using System.IO;
using System.Linq;
using System.Text.Json;
using JetBrains.Application.Components;

namespace JetBrains.Application.Diagnostics
{
  public static class DumpStartupTasksToJsonAction
  {
    public static void DumpToJson(TextWriter writer, IComponentContainer container)
    {
      var durations = ((ComponentContainer)container).CreationDurations
        .Select(entry => new { component = entry.Key.FullName, milliseconds = entry.Value.TotalMilliseconds });
      writer.Write(JsonSerializer.Serialize(durations, new JsonSerializerOptions { WriteIndented = true }));
    }
  }
}
