/*
 * Three scopes for a dotnet tool: automatic, local or global.
 */
namespace JetBrains.Rider.PMC.Plugin.Options;

public enum DotNetToolScope
{
    Auto,
    Local,
    Global
}
