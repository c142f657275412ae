/*
 * Stores a project participant in schema-compare XML and reads it back. The static Serialize adds
 * a ProjectBasedModelProvider element under the given parent, holding ProjectGuid and Name
 * children. Deserialize looks for those two children directly under the node it is given, so the
 * caller must pass the ProjectBasedModelProvider element itself. It then rebuilds the participant
 * through the injected factory.
 */
using System;
using System.Xml;
using Microsoft.Data.Tools.Schema.Utilities.Sql.Common;
using Rider.SqlProj.Worker.Exceptions;
using Rider.SqlProj.Worker.Resources;
using Microsoft.Data.Tools.Schema.Common;

namespace Rider.SqlProj.Worker.SchemaComparison.Compare
{
    internal class SchemaCompareProjectParticipantSerializer
    {
        public const string ProjectBasedModelProviderElementName = "ProjectBasedModelProvider";
        private const string ProjectGuidElementName = "ProjectGuid";
        private const string NameElementName = "Name";
        
        private readonly RiderSchemaCompareParticipantForProject.Factory myParticipantFactory;
    
        public SchemaCompareProjectParticipantSerializer(RiderSchemaCompareParticipantForProject.Factory participantFactory)
        {
            myParticipantFactory = participantFactory;
        }
        
        public static void Serialize(XmlNode parent, RiderSchemaCompareParticipantForProject participantForProject)
        {
            var projectBasedModelProviderElement = XmlUtilities.AddChild(parent, ProjectBasedModelProviderElementName, null, null);
            // Format "B" writes the Guid in braces, such as
            // {00000000-0000-0000-0000-000000000001}. The Guid constructor in Deserialize accepts
            // that form back.
            XmlUtilities.AddChild(projectBasedModelProviderElement, ProjectGuidElementName, null, participantForProject.ProjectGuid.ToString("B"));
            XmlUtilities.AddChild(projectBasedModelProviderElement, NameElementName, null, participantForProject.Name);
        }
        
        public RiderSchemaCompareParticipantForProject? Deserialize(XmlNode parent)
        {
            var projectNameNode = parent.SelectSingleNode(NameElementName);
            // A missing Name, or a missing or blank ProjectGuid, gives null instead of an
            // exception.
            if (projectNameNode == null)
                return null;
            
            var projectGuidNode = parent.SelectSingleNode(ProjectGuidElementName);
            if (string.IsNullOrWhiteSpace(projectGuidNode?.InnerText))
                return null;
            
            try
            {
                // A ProjectGuid that is not a valid Guid throws FormatException here. It is
                // rethrown as SqlProjectException with a localized message and the original error
                // as the inner exception.
                var projectGuid = new Guid(projectGuidNode.InnerText);
                return myParticipantFactory(projectGuid, projectNameNode.InnerText);
            }
            catch (FormatException e)
            {
                throw new SqlProjectException(Strings.SqlProj_IncorrectGuidInScmp, e);
            }
        }
    }
}
