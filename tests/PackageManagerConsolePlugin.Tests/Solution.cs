using System.IO;
using NuGet.Packaging;
using NuGet.Versioning;

// A solution folder of two SDK-style C# projects, each in its own folder. Given a package, its
// NuGet.Config names a folder of that package's versions (and a global packages folder of its own),
// and the first project references the first version.
internal static class Solution
{
  public static readonly string[] ProjectNames = { "Alpha", "Beta" };

  public static string Create(string package = null, params string[] versions)
  {
    var folder = Directory.CreateTempSubdirectory("pmc-solution-").FullName;
    var references = "";
    if (package != null)
    {
      var feed = Directory.CreateDirectory(Path.Combine(folder, "feed")).FullName;
      File.WriteAllText(Path.Combine(folder, "NuGet.Config"),
        $"<configuration><config><add key=\"globalPackagesFolder\" value=\"{Path.Combine(folder, "packages")}\" /></config>" +
        $"<packageSources><clear /><add key=\"feed\" value=\"{feed}\" /></packageSources></configuration>");
      foreach (var version in versions)
      {
        var builder = new PackageBuilder { Id = package, Version = NuGetVersion.Parse(version), Description = package, Authors = { "Demo" } };
        builder.AddFiles(folder, "NuGet.Config", "content");
        using var stream = File.Create(Path.Combine(feed, $"{package}.{version}.nupkg"));
        builder.Save(stream);
      }
      references = $"<ItemGroup><PackageReference Include=\"{package}\" Version=\"{versions[0]}\" /></ItemGroup>";
    }
    foreach (var name in ProjectNames)
    {
      Directory.CreateDirectory(Path.Combine(folder, name));
      File.WriteAllText(Path.Combine(folder, name, name + ".csproj"),
        "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><TargetFramework>net10.0</TargetFramework></PropertyGroup>" +
        (name == ProjectNames[0] ? references : "") + "</Project>");
    }
    return folder;
  }
}
