/*
 * Asks the project model to load the QuotedIdentifier and AnsiNulls properties for project files.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel.Properties;

namespace Rider.Sqlproj.Host.Projects.ProjectModel;

[ShellComponent(Instantiation.DemandAnyThreadSafe)]
public class SqlScriptPropertiesRequest : IProjectFilePropertiesRequest
{
    public IEnumerable<string> RequestedProperties => ["QuotedIdentifier", "AnsiNulls"];
}
