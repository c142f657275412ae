// Stand-in for the vendor platform's MSBuild host's evaluation of a project: the .NET SDK's MSBuild
// evaluates the project in a process of its own (`dotnet msbuild -getProperty -getItem`), as the
// vendor's MSBuild host does out of the IDE's process, and answers the properties and items asked for.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.Json;
using JetBrains.Util;

namespace JetBrains.ProjectModel.ProjectsHost.MsBuild
{
  public sealed class MsBuildEvaluation
  {
    private MsBuildEvaluation(Dictionary<string, string> properties, Dictionary<string, List<string>> items)
    {
      Properties = properties;
      Items = items;
    }

    /// <summary>The evaluated properties asked for, by name (case-insensitive).</summary>
    public IReadOnlyDictionary<string, string> Properties { get; }
    /// <summary>The identities of the evaluated items asked for, by item type.</summary>
    public IReadOnlyDictionary<string, List<string>> Items { get; }
    /// <summary>The metadata of each evaluated item asked for, by item type, in the items' order.</summary>
    public IReadOnlyDictionary<string, List<IReadOnlyDictionary<string, string>>> ItemMetadata { get; private set; }

    public static MsBuildEvaluation Evaluate(FileSystemPath projectFile, IEnumerable<string> properties, IEnumerable<string> itemTypes, IDictionary<string, string> globalProperties)
    {
      var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
      foreach (var argument in new[] { "msbuild", projectFile.FullPath, "-nologo" }
                 .Concat(properties.Distinct(StringComparer.OrdinalIgnoreCase).Select(p => "-getProperty:" + p))
                 .Concat(itemTypes.Select(i => "-getItem:" + i))
                 .Concat(globalProperties.Select(p => $"-property:{p.Key}={p.Value}")))
        start.ArgumentList.Add(argument);
      start.Environment["DOTNET_CLI_TELEMETRY_OPTOUT"] = "1";
      using var process = Process.Start(start)!;
      var errors = process.StandardError.ReadToEndAsync();
      var output = process.StandardOutput.ReadToEnd();
      process.WaitForExit();
      if (process.ExitCode != 0)
        throw new InvalidOperationException($"MSBuild could not evaluate {projectFile}: {output}{errors.Result}".Trim());

      var json = JsonDocument.Parse(output).RootElement;
      var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
      if (json.TryGetProperty("Properties", out var propertiesElement))
        foreach (var property in propertiesElement.EnumerateObject())
          values[property.Name] = property.Value.GetString();
      var items = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
      if (json.TryGetProperty("Items", out var itemsElement))
        foreach (var itemType in itemsElement.EnumerateObject())
          items[itemType.Name] = itemType.Value.EnumerateArray().Select(item => item.GetProperty("Identity").GetString()).ToList();
      var metadata = new Dictionary<string, List<IReadOnlyDictionary<string, string>>>(StringComparer.OrdinalIgnoreCase);
      if (json.TryGetProperty("Items", out var metadataElement))
        foreach (var itemType in metadataElement.EnumerateObject())
          metadata[itemType.Name] = itemType.Value.EnumerateArray().Select(item => (IReadOnlyDictionary<string, string>)item.EnumerateObject()
            .Where(m => m.Value.ValueKind == JsonValueKind.String).ToDictionary(m => m.Name, m => m.Value.GetString(), StringComparer.OrdinalIgnoreCase)).ToList();
      return new MsBuildEvaluation(values, items) { ItemMetadata = metadata };
    }
  }
}
