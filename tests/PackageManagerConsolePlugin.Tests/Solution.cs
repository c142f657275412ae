using System.IO;

// A solution folder of two SDK-style C# projects, each in its own folder.
internal static class Solution
{
  public static readonly string[] ProjectNames = { "Alpha", "Beta" };

  public static string Create()
  {
    var folder = Directory.CreateTempSubdirectory("pmc-solution-").FullName;
    foreach (var name in ProjectNames)
    {
      Directory.CreateDirectory(Path.Combine(folder, name));
      File.WriteAllText(Path.Combine(folder, name, name + ".csproj"),
        "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><TargetFramework>net10.0</TargetFramework></PropertyGroup></Project>");
    }
    return folder;
  }
}
