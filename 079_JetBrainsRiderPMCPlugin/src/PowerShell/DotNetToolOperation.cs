/*
 * Lists the dotnet tool actions used here: install, update and restore.
 */
using System.Collections.Immutable;
using JetBrains.ProjectModel;
using JetBrains.Rider.PMC.Plugin.NuGet;
using NuGet.Common;

namespace JetBrains.Rider.PMC.Plugin.PowerShell;

public enum DotNetToolOperation
{
    Install,
    Update,
    Restore
}
