/*
 * Marks a project-based provider that carries a ProjectGuid element; the type alone is what lets a
 * schema compare file be recognised as created in Visual Studio.
 */
using System.Xml;

namespace Rider.Sqlproj.Worker.SchemaCompare.Scmp;

internal class VisualStudioProjectParticipant: ISchemaCompareParticipantFromScmp
{
    public VisualStudioProjectParticipant(string? projectGuid, string? projectName)
    {
    }

    public static VisualStudioProjectParticipant Deserialize(XmlNode modelProviderNode)
    {
        var projectGuid = modelProviderNode.SelectSingleNode("ProjectGuid")?.InnerText;
        var name = modelProviderNode.SelectSingleNode("Name")?.InnerText;
        return new VisualStudioProjectParticipant(projectGuid, name);
    }
}
