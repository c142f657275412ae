/*
 * Requests two per-file properties, XMLSchemaCollectionName and RelationalSchema, and the getter
 * builds a new array on each access.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.ProjectModel.Properties;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.ProjectModel;

[ShellComponent]
public class SqlXmlSchemaCollectionPropertiesRequest : IProjectFilePropertiesRequest
{
    public IEnumerable<string> RequestedProperties => new[] {"XMLSchemaCollectionName", "RelationalSchema"};
}
