/*
 * Declares four Docker Compose project property names and hands them to the project properties
 * system to read, so code elsewhere can look them up through these constants.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.ProjectModel.Properties;

namespace JetBrains.Rider.Backend.Features.Docker;

[ShellComponent]
public class DockerComposeProjectPropertyRequest : IProjectPropertiesRequest
{
    public const string DockerComposeBaseFilePath = "DockerComposeBaseFilePath";
    public const string AdditionalComposeFilePaths = "AdditionalComposeFilePaths";
    public const string DockerComposeProjectName = "DockerComposeProjectName";
    public const string DockerDevelopmentMode = "DockerDevelopmentMode";

    /// <summary>
    /// A fresh array is built on each access, and a constant added above is only read if it is also
    /// listed here.
    /// </summary>
    public IEnumerable<string> RequestedProperties => new[]
    {
        DockerComposeBaseFilePath, AdditionalComposeFilePaths, DockerComposeProjectName, DockerDevelopmentMode
    };
}
