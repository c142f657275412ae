// Stand-in for the vendor platform's SolutionDefinition: the structure of a .sln file (its header,
// projects with their sections, and global sections), read from the file's text and written back
// in the same layout.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace JetBrains.ProjectModel.SolutionStructure.SolutionDefinitions
{
  public sealed class SolutionDefinition
  {
    // Project("{type guid}") = "Name", "relative\path.csproj", "{project guid}"
    private static readonly Regex ourProjectLine = new Regex("^Project\\(\"\\{(?<type>[^}]*)\\}\"\\)\\s*=\\s*\"(?<name>[^\"]*)\"\\s*,\\s*\"(?<path>[^\"]*)\"\\s*,\\s*\"\\{(?<guid>[^}]*)\\}\"");
    private static readonly Regex ourSectionLine = new Regex("^(?<kind>Global|Project)Section\\((?<name>[^)]*)\\)\\s*=\\s*(?<position>\\S+)");

    public List<string> Header { get; } = new List<string>();
    public List<ProjectDefinition> Projects { get; } = new List<ProjectDefinition>();
    public List<SectionDefinition> GlobalSections { get; } = new List<SectionDefinition>();

    public IEnumerable<SectionDefinition> GetGlobalSections(string name) => GlobalSections.Where(s => s.Name == name).ToList();

    public SectionDefinition GetOrCreateGlobalSection(string name, string position)
    {
      var section = GlobalSections.FirstOrDefault(s => s.Name == name);
      if (section == null) GlobalSections.Add(section = new SectionDefinition(name, position));
      return section;
    }

    public static SolutionDefinition Parse(string text)
    {
      var definition = new SolutionDefinition();
      ProjectDefinition project = null;
      SectionDefinition section = null;
      var inGlobal = false;
      foreach (var rawLine in text.Split('\n'))
      {
        var line = rawLine.Trim();
        Match match;
        if (section != null)
        {
          if (line is "EndGlobalSection" or "EndProjectSection") section = null;
          else if (line.Length > 0)
          {
            var equals = line.IndexOf('=');
            if (equals < 0) section.AddProperty(line, "");
            else section.AddProperty(line.Substring(0, equals).Trim(), line.Substring(equals + 1).Trim());
          }
        }
        else if ((match = ourSectionLine.Match(line)).Success)
        {
          section = new SectionDefinition(match.Groups["name"].Value, match.Groups["position"].Value);
          if (match.Groups["kind"].Value == "Global") definition.GlobalSections.Add(section);
          else project?.ProjectSections.Add(section);
        }
        else if ((match = ourProjectLine.Match(line)).Success)
          definition.Projects.Add(project = new ProjectDefinition(Guid.Parse(match.Groups["type"].Value), match.Groups["name"].Value,
            match.Groups["path"].Value, Guid.Parse(match.Groups["guid"].Value)));
        else if (line == "EndProject") project = null;
        else if (line == "Global") inGlobal = true;
        else if (line == "EndGlobal") inGlobal = false;
        else if (!inGlobal && project == null && definition.Projects.Count == 0 && line.Length > 0) definition.Header.Add(line);
      }
      return definition;
    }

    public static SolutionDefinition Load(string path) => Parse(File.ReadAllText(path));

    public string Write()
    {
      var text = new StringBuilder();
      text.Append("\r\n");
      foreach (var line in Header) text.Append(line).Append("\r\n");
      foreach (var project in Projects)
      {
        text.Append($"Project(\"{{{project.TypeGuid.ToString().ToUpperInvariant()}}}\") = \"{project.Name}\", \"{project.Path}\", \"{{{project.Guid.ToString().ToUpperInvariant()}}}\"\r\n");
        foreach (var section in project.ProjectSections) WriteSection(text, "Project", section, "\t");
        text.Append("EndProject\r\n");
      }
      text.Append("Global\r\n");
      foreach (var section in GlobalSections) WriteSection(text, "Global", section, "\t");
      text.Append("EndGlobal\r\n");
      return text.ToString();
    }

    public void Save(string path) => File.WriteAllText(path, Write());

    private static void WriteSection(StringBuilder text, string kind, SectionDefinition section, string indent)
    {
      text.Append($"{indent}{kind}Section({section.Name}) = {section.Position}\r\n");
      foreach (var property in section.Properties) text.Append($"{indent}\t{property.PropertyName} = {property.PropertyValue}\r\n");
      text.Append($"{indent}End{kind}Section\r\n");
    }
  }
}
