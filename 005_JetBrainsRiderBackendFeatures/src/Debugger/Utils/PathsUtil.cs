/*
 * Reads a project configuration's "PathMap" property and turns it into a PathMap value, returning
 * PathMap.Empty when the configuration or the property is absent. The overload for a configuration
 * set first picks the configuration for one target framework, then hands it to the
 * single-configuration overload.
 */
using JetBrains.Annotations;
using JetBrains.ProjectModel.Properties;
using JetBrains.Util.Dotnet.TargetFrameworkIds;
using Debugger.Common.OutputAssemblies;
using JetBrains.RdBackend.Common.Features.ProjectModel;

namespace JetBrains.Rider.Backend.Features.Debugger.Utils
{
    public static class PathsUtil
    {
        public static PathMap TryGetPathMap([NotNull] this IProjectConfigurations configurations, [NotNull] TargetFrameworkId targetFrameworkId)
        {
            var configuration = configurations.TryGetConfiguration(targetFrameworkId);
            if (configuration == null) return PathMap.Empty;
            return configuration.TryGetPathMap();
        }

        public static PathMap TryGetPathMap([NotNull] this IProjectConfiguration configuration)
        {                         
            var pathString = configuration.PropertiesCollection.GetReadOnlyValueSafe("PathMap");
            if (pathString == null) return PathMap.Empty;
            return PathMap.TryParse(pathString);
        }
    }
}
