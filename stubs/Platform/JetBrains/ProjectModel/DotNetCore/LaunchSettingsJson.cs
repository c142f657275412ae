// Stand-in for the vendor platform's model of a project's launchSettings.json: its profiles, each
// with the command that runs it and the ports and options of a container profile.
using System.Collections.Generic;
using System.Text.Json;

namespace JetBrains.ProjectModel.DotNetCore
{
  public sealed class LaunchSettingsJson
  {
    public static readonly LaunchSettingsJson Empty = new LaunchSettingsJson(new List<ProfileContent>());

    public LaunchSettingsJson(IReadOnlyList<ProfileContent> profiles) { Profiles = profiles; }

    public IReadOnlyList<ProfileContent> Profiles { get; }

    public static LaunchSettingsJson Parse(string text)
    {
      using var document = JsonDocument.Parse(text, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true });
      if (!document.RootElement.TryGetProperty("profiles", out var profiles) || profiles.ValueKind != JsonValueKind.Object) return Empty;
      var result = new List<ProfileContent>();
      foreach (var profile in profiles.EnumerateObject())
      {
        var value = profile.Value;
        string Text(string name) => value.TryGetProperty(name, out var p) && p.ValueKind == JsonValueKind.String ? p.GetString() : null;
        int Number(string name) => value.TryGetProperty(name, out var p) && p.ValueKind == JsonValueKind.Number && p.TryGetInt32(out var n) ? n : 0;
        bool Flag(string name) => value.TryGetProperty(name, out var p) && p.ValueKind == JsonValueKind.True;
        result.Add(new ProfileContent(profile.Name, Text("commandName"), Number("httpPort"), Number("sslPort"), Flag("publishAllPorts"), Flag("useSSL")));
      }
      return new LaunchSettingsJson(result);
    }

    public sealed class ProfileContent
    {
      public ProfileContent(string name, string commandName, int httpPort, int sslPort, bool publishAllPorts, bool useSsl)
      {
        Name = name;
        CommandName = commandName;
        HttpPort = httpPort;
        SslPort = sslPort;
        PublishAllPorts = publishAllPorts;
        UseSsl = useSsl;
      }

      public string Name { get; }
      public string CommandName { get; }
      public int HttpPort { get; }
      public int SslPort { get; }
      public bool PublishAllPorts { get; }
      public bool UseSsl { get; }
    }
  }
}
