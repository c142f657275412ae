/*
 * Holds a project-based model provider read from a schema compare file: the project path, Dsp,
 * folder structure and the list of target scripts.
 */
using System.Xml;

namespace Rider.Sqlproj.Worker.SchemaCompare.Scmp;

internal class ProjectParticipant : ISchemaCompareParticipantFromScmp
{
    public ProjectParticipant(string? projectFilePath, string? dsp, string? folderStructure, List<string>? scripts)
    {
        ProjectFilePath = projectFilePath;
        Dsp = dsp;
        FolderStructure = folderStructure;
        Scripts = scripts;
    }

    public static ProjectParticipant Deserialize(XmlNode modelProviderNode)
    {
        var projectPath = modelProviderNode.SelectSingleNode("ProjectFilePath")?.InnerText;
        var targetScripts  = modelProviderNode.SelectSingleNode("TargetScripts")?.InnerText;
        var dsp = modelProviderNode.SelectSingleNode("Dsp")?.InnerText;
        var folderStructure  = modelProviderNode.SelectSingleNode("FolderStructure")?.InnerText;

        // TargetScripts is stored as one bracketed, comma-separated string, so "[a.sql,,b.sql]"
        // becomes ["a.sql", "b.sql"] with empty or whitespace-only entries dropped; a missing or
        // empty element gives null rather than an empty list.
        List<string>? scripts = string.IsNullOrEmpty(targetScripts) 
            ? null 
            : [..targetScripts.Trim('[').Trim(']').Split(',').Where(x => !string.IsNullOrWhiteSpace(x))];
        
        return new ProjectParticipant(projectPath, dsp, folderStructure, scripts);
    }

    public string? ProjectFilePath { get; }

    public string? Dsp { get; }

    public string? FolderStructure { get; }

    public List<string>? Scripts { get; }
}
