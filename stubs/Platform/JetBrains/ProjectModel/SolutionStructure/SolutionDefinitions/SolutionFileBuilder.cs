// Stand-in for the vendor platform's SolutionFileBuilder: writes a solution file that lists the
// given projects (with the Debug and Release configurations of any CPU) and the given files as
// solution items.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using JetBrains.Util;

namespace JetBrains.ProjectModel.SolutionStructure.SolutionDefinitions
{
  public static class SolutionFileBuilder
  {
    private static readonly Guid SolutionFolderType = new Guid("2150E333-8FDC-42A3-9474-1A3956D46DE8");
    private static readonly string[] Configurations = { "Debug|Any CPU", "Release|Any CPU" };

    public static void Create(FileSystemPath solutionFile, IEnumerable<ProjectDefinitionDescriptor> projects, IEnumerable<FileSystemPath> solutionItems)
    {
      var folder = solutionFile.Parent.FullPath;
      string Relative(string path) => Path.GetRelativePath(folder, path).Replace('/', '\\');
      string Braced(Guid guid) => guid.ToString("B").ToUpperInvariant();
      var list = projects.ToList();
      var items = solutionItems.Where(i => i != null && !i.IsEmpty).ToList();
      var text = new StringBuilder();
      text.Append("\r\nMicrosoft Visual Studio Solution File, Format Version 12.00\r\n# Visual Studio Version 17\r\n");
      foreach (var project in list)
        text.Append($"Project(\"{Braced(project.TypeGuid)}\") = \"{project.Name}\", \"{Relative(project.Location.FullPath)}\", \"{Braced(project.ProjectGuid)}\"\r\nEndProject\r\n");
      if (items.Count > 0)
      {
        text.Append($"Project(\"{Braced(SolutionFolderType)}\") = \"Solution Items\", \"Solution Items\", \"{Braced(Guid.NewGuid())}\"\r\n");
        text.Append("\tProjectSection(SolutionItems) = preProject\r\n");
        foreach (var item in items) text.Append($"\t\t{Relative(item.FullPath)} = {Relative(item.FullPath)}\r\n");
        text.Append("\tEndProjectSection\r\nEndProject\r\n");
      }
      text.Append("Global\r\n\tGlobalSection(SolutionConfigurationPlatforms) = preSolution\r\n");
      foreach (var configuration in Configurations) text.Append($"\t\t{configuration} = {configuration}\r\n");
      text.Append("\tEndGlobalSection\r\n\tGlobalSection(ProjectConfigurationPlatforms) = postSolution\r\n");
      foreach (var project in list)
      foreach (var configuration in Configurations)
      {
        text.Append($"\t\t{Braced(project.ProjectGuid)}.{configuration}.ActiveCfg = {configuration}\r\n");
        text.Append($"\t\t{Braced(project.ProjectGuid)}.{configuration}.Build.0 = {configuration}\r\n");
      }
      text.Append("\tEndGlobalSection\r\nEndGlobal\r\n");
      Directory.CreateDirectory(folder);
      File.WriteAllText(solutionFile.FullPath, text.ToString(), new UTF8Encoding(true));
    }
  }
}
