/*
 * Wraps a loaded schema compare XML document and turns its SchemaComparison/SourceModelProvider
 * and SchemaComparison/TargetModelProvider elements into participant objects on first request. The
 * kind of participant is chosen by the name of the provider's first child element. A
 * connection-based provider gives a database participant, and a file-based one gives a dacpac
 * participant. A project-based provider gives a Visual Studio participant when a ProjectGuid
 * element is present, and a plain project participant otherwise.
 */
using System.Xml;

namespace Rider.Sqlproj.Worker.SchemaCompare.Scmp;

internal class ScmpFile
{
    private readonly XmlDocument _document;
    private ISchemaCompareParticipantFromScmp? _sourceParticipant;
    private ISchemaCompareParticipantFromScmp? _targetParticipant;
    
    public ScmpFile(XmlDocument document)
    {
        _document = document;
    }

    /// <summary>
    /// Load throws if the file cannot be read or is not well-formed XML; the parameters factory
    /// catches that and returns a failed result.
    /// </summary>
    public static ScmpFile Create(string pathToScmpFile)
    {
        var document = new XmlDocument();
        document.Load(pathToScmpFile);
        return new ScmpFile(document);
    }

    public bool IsFromVisualStudio()
    {
        return GetSourceParticipant() is VisualStudioProjectParticipant
               || GetTargetParticipant() is VisualStudioProjectParticipant;
    }

    public ISchemaCompareParticipantFromScmp? GetSourceParticipant()
    {
        // A null result is not cached, so a file without a usable source provider is queried again
        // on every call.
        if (_sourceParticipant is not null)
            return _sourceParticipant;

        var schemaComparison = _document.SelectSingleNode("SchemaComparison");
        var node = schemaComparison?.SelectSingleNode("SourceModelProvider");
        _sourceParticipant = node == null ? null : DeserializeParticipant(node);
        return _sourceParticipant;
    }

    public ISchemaCompareParticipantFromScmp? GetTargetParticipant()
    {
        if (_targetParticipant is not null)
            return _targetParticipant;
        
        var schemaComparison = _document.SelectSingleNode("SchemaComparison");
        var node = schemaComparison?.SelectSingleNode("TargetModelProvider");
        _targetParticipant = node == null ? null : DeserializeParticipant(node);
        return _targetParticipant;
    }

    private static ISchemaCompareParticipantFromScmp? DeserializeParticipant(XmlNode? modelProviderNode)
    {
        // Only the first child is inspected, and its name is compared case-insensitively; an
        // unrecognised name, or a provider with no children, gives null.
        var firstChild = modelProviderNode?.FirstChild;
        if (firstChild is null) return null;

        ISchemaCompareParticipantFromScmp? result = null;

        if (firstChild.Name.Equals("ConnectionBasedModelProvider", StringComparison.OrdinalIgnoreCase))
            result = DatabaseParticipant.Deserialize(firstChild);

        else if (firstChild.Name.Equals("FileBasedModelProvider", StringComparison.OrdinalIgnoreCase))
            result = DacpacParticipant.Deserialize(firstChild);

        else if (firstChild.Name.Equals("ProjectBasedModelProvider", StringComparison.OrdinalIgnoreCase))
            result = IsProjectFromVisualStudio(firstChild) 
                ? VisualStudioProjectParticipant.Deserialize(firstChild) 
                : ProjectParticipant.Deserialize(firstChild);

        return result;
    }

    private static bool IsProjectFromVisualStudio(XmlNode modelProviderNode)
    {
        var projectGuidNode = modelProviderNode.SelectSingleNode("ProjectGuid");
        return projectGuidNode is not null;
    }
}
