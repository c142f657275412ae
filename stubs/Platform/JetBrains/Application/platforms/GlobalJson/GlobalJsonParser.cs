// Stand-in for the vendor platform's GlobalJsonParser: finds the global.json of a folder (in it or
// a folder above it) and reads its SDK section.
using System;
using System.IO;
using System.Text.Json;
using JetBrains.Util;

namespace JetBrains.Application.platforms.GlobalJson
{
  public static class GlobalJsonParser
  {
    public static GlobalJsonModel FindAndParse(VirtualFileSystemPath folder)
    {
      for (var directory = folder.IsEmpty ? null : new DirectoryInfo(folder.FullPath); directory != null; directory = directory.Parent)
      {
        var file = Path.Combine(directory.FullName, "global.json");
        if (File.Exists(file)) return Parse(File.ReadAllText(file));
      }
      return GlobalJsonModel.Default;
    }

    public static GlobalJsonModel Parse(string text)
    {
      try
      {
        using var document = JsonDocument.Parse(text, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true });
        if (!document.RootElement.TryGetProperty("sdk", out var sdk) || sdk.ValueKind != JsonValueKind.Object) return GlobalJsonModel.Default;
        var version = sdk.TryGetProperty("version", out var v) && v.ValueKind == JsonValueKind.String && NuGet.Versioning.NuGetVersion.TryParse(v.GetString(), out var parsed) ? parsed : null;
        GlobalJsonRollForwardPolicy? rollForward = sdk.TryGetProperty("rollForward", out var r) && r.ValueKind == JsonValueKind.String && Enum.TryParse<GlobalJsonRollForwardPolicy>(r.GetString(), true, out var policy)
          ? policy : null;
        bool? prerelease = sdk.TryGetProperty("allowPrerelease", out var p) && (p.ValueKind == JsonValueKind.True || p.ValueKind == JsonValueKind.False) ? p.GetBoolean() : null;
        return new GlobalJsonModel(version, prerelease, rollForward);
      }
      catch (JsonException)
      {
        return GlobalJsonModel.Default;
      }
    }
  }
}
