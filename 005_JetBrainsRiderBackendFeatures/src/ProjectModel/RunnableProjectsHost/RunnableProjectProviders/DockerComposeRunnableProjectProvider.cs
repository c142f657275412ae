/*
 * Turns a project recognized as Docker Compose into a runnable project of the DockerCompose kind,
 * or returns null when it is not one or when its compose file is missing. CreateRunnableProject
 * resolves the compose and override file paths from the DockerComposeBaseFilePath property.
 * AddCustomAttributes then appends any additional compose files and the compose project name and
 * development mode properties. All results are passed on as custom attributes keyed by Key values,
 * each holding a full path or a raw property string.
 */
using System.Collections.Generic;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Properties;
using JetBrains.MelbeTra.Features.Running;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ProjectModel.RunnableProjectsHost.RunnableProjectProviders
{
  [SolutionComponent]
  public class DockerComposeRunnableProjectProvider : IRunnableProjectProvider
  {
    private readonly ILogger myLogger;

    /// <summary>
    /// Fallback names, resolved against the project file's directory when no usable base path is
    /// set.
    /// </summary>
    private const string DefaultDockerComposeFileName = "docker-compose.yml";
    private const string DefaultComposeOverrideFileName = "docker-compose.override.yml";
    /// <summary>
    /// Appended to the extensionless base path, so a property value of docker-compose resolves to
    /// docker-compose.yml.
    /// </summary>
    private const string YmlExtension = ".yml";
    /// <summary>
    /// Added to the compose file's name without its extension to get the override file, so app.yml
    /// gives app.override.yml.
    /// </summary>
    private const string OverrideSuffix = ".override.yml";

    public DockerComposeRunnableProjectProvider(ILogger logger)
    {
      myLogger = logger;
    }

    public RunnableProject CreateRunnableProject(IProject project, string name, string fullName, IconModel icon)
    {
      if (!project.IsDockerComposeProject())
      {
        myLogger.Trace($"{name}: Project is not a Docker Compose Project.");
        return null;
      }

      var baseFilePath = project.GetUniqueRequestedProjectProperty("DockerComposeBaseFilePath");
      var (composeFilePath, overrideFilePath) = GetComposePaths(project, baseFilePath);
      // Only the main compose file must exist; a missing override file just leaves its attribute
      // out.
      if (!composeFilePath.ExistsFile)
      {
        myLogger.Trace($"{name}: Unable to find appropriate Docker Compose file path.");
        return null;
      }

      var customAttributes = new List<CustomAttribute>
      {
        new CustomAttribute(Key.DockerComposeFilePath, composeFilePath.FullPath)
      };
      if (overrideFilePath != null && overrideFilePath.ExistsFile)
        customAttributes.Add(new CustomAttribute(Key.DockerComposeOverrideFilePath, overrideFilePath.FullPath));

      AddCustomAttributes(project, customAttributes);

      // The project path uses Unix separators, and outputs and environment variables stay empty,
      // so every Compose detail is carried by the custom attributes.
      return new RunnableProject(
        name,
        fullName,
        project.ProjectFileLocation.NormalizeSeparators(FileSystemPathEx.SeparatorStyle.Unix),
        CommonRunnableProjectKinds.DockerCompose,
        new List<ProjectOutput>(),
        new List<EnvironmentVariable>(),
        (string) null,
        customAttributes);
    }

    /// <summary>
    /// Returns the compose file and its sibling override path, both relative to the project file's
    /// directory, and falls back to the default names when the base path is empty or unparseable.
    /// For example, a base path of deploy/app gives deploy/app.yml and deploy/app.override.yml.
    /// </summary>
    private static (VirtualFileSystemPath, VirtualFileSystemPath) GetComposePaths(IProject project, string baseFilePath)
    {
      if (string.IsNullOrEmpty(baseFilePath))
        return (project.ProjectFileLocation.Parent / DefaultDockerComposeFileName,
          project.ProjectFileLocation.Parent / DefaultComposeOverrideFileName);

      var relativePath = RelativePath.TryParse(baseFilePath + YmlExtension);
      if (relativePath.IsEmpty)
        return (project.ProjectFileLocation.Parent / DefaultDockerComposeFileName,
          project.ProjectFileLocation.Parent / DefaultComposeOverrideFileName);

      var composeFilePath = project.ProjectFileLocation.Parent / relativePath;
      var overrideFileName = composeFilePath.NameWithoutExtension + OverrideSuffix;
      var overrideFilePath = composeFilePath.Parent / overrideFileName;
      return (composeFilePath, overrideFilePath);
    }

    private static void AddCustomAttributes(IProject project, List<CustomAttribute> attributes)
    {
      var additionalComposeFilePaths = project.GetUniqueRequestedProjectProperty("AdditionalComposeFilePaths");
      var additionalPaths = GetAdditionalComposePathsString(project, additionalComposeFilePaths);
      if (additionalPaths != null)
        attributes.Add(new CustomAttribute(Key.AdditionalComposeFilePaths, additionalPaths));

      AddProjectAttributes(project, attributes);
    }

    /// <summary>
    /// Splits the property on semicolons and resolves each piece against the project file's
    /// directory. It keeps only files that exist and rejoins their full paths with semicolons. Null
    /// or empty input returns null, so no attribute is added.
    /// </summary>
    private static string GetAdditionalComposePathsString(IProject project, string additionalComposePath)
    {
      if (additionalComposePath == null || additionalComposePath.IsEmpty())
        return null;

      var parts = additionalComposePath.Split(';');
      var paths = new List<string>(parts.Length);
      foreach (var part in parts)
      {
        var relativePath = RelativePath.TryParse(part);
        if (relativePath.IsEmpty)
          continue;

        var path = project.ProjectFileLocation.Parent / relativePath;
        if (path.ExistsFile)
          paths.Add(path.FullPath);
      }

      return string.Join(";", paths);
    }

    private static void AddProjectAttributes(IProject project, List<CustomAttribute> customAttributes)
    {
      AddAttributeIfNotNull(project, customAttributes, "DockerComposeProjectName", Key.DockerComposeProjectName);
      AddAttributeIfNotNull(project, customAttributes, "DockerDevelopmentMode", Key.DockerDevelopmentMode);
    }

    /// <summary>
    /// Null or empty property values are skipped, so the attribute exists only when the project
    /// sets the property.
    /// </summary>
    private static void AddAttributeIfNotNull(IProject project, List<CustomAttribute> attributes, string property, Key key)
    {
      var value = project.GetUniqueRequestedProjectProperty(property);
      if (!string.IsNullOrEmpty(value))
        attributes.Add(new CustomAttribute(key, value));
    }

    /// <summary>
    /// This provider hides no runnable project kinds.
    /// </summary>
    public IEnumerable<RunnableProjectKind> HiddenRunnableProjectKinds => EmptyList<RunnableProjectKind>.Instance;
  }
}
