/*
 * Holds the package id "powershell", used for a dotnet tool.
 */
namespace JetBrains.Rider.PMC.Plugin.NuGet.Util;

public static class DotnetToolPackageIds
{
    public const string PowerShellToolPackageId = "powershell";
}
