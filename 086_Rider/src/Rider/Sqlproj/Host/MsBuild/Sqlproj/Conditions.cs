/*
 * MSBuild condition strings choosing .NET Core or .NET Framework builds through NetCoreBuild.
 */
namespace Rider.Sqlproj.Host.MsBuild.Sqlproj;

public class Conditions
{
    public const string NetCoreBuild = "'$(NetCoreBuild)' == 'true'";
    public const string NetFrameworkBuild = "'$(NetCoreBuild)' != 'true'";
}
