// Stand-in for the vendor platform's single-file custom tool manager: it finds the tools of a
// project file (the enabled tools that its item's "Generator" metadata names, or whose extensions
// it has, and that take it) and runs them, now or queued.
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.CustomTools
{
  [SolutionComponent]
  public class SingleFileCustomToolManager
  {
    private readonly Lifetime myLifetime;
    private readonly ISolution mySolution;
    private readonly IEnumerable<ISingleFileCustomTool> myTools;
    private readonly ILogger myLogger;

    public SingleFileCustomToolManager(Lifetime lifetime, ISolution solution, IEnumerable<ISingleFileCustomTool> tools, ILogger logger)
    {
      myLifetime = lifetime;
      mySolution = solution;
      myTools = tools;
      myLogger = logger;
    }

    public IList<ISingleFileCustomTool> GetToolsFor(IProjectFile projectFile)
    {
      var generator = projectFile.Properties?.PropertiesCollection.GetReadOnlyValueSafe("Generator");
      var extension = projectFile.Location.ExtensionNoDot;
      return myTools.Where(tool => tool.IsEnabled
          && (!string.IsNullOrEmpty(generator)
            ? tool.CustomTools.Contains(generator, StringComparer.OrdinalIgnoreCase)
            : tool.Extensions.Contains(extension, StringComparer.OrdinalIgnoreCase))
          && tool.IsApplicable(projectFile))
        .ToList();
    }

    /// <summary>Runs the file's tools now (force: the run was asked for, not made by a save).</summary>
    public void ExecuteSync(IProjectFile projectFile, bool force)
    {
      foreach (var tool in GetToolsFor(projectFile))
      {
        var result = tool.Execute(projectFile);
        foreach (var error in result.Errors)
          myLogger.Warn("Custom tool {0} on {1}: {2}", tool.Name, projectFile.Location, error);
      }
    }

    public void ExecuteAsync(IProjectFile projectFile) =>
      mySolution.Locks.QueueAt(myLifetime, "SingleFileCustomToolManager.ExecuteAsync", TimeSpan.Zero, () => ExecuteSync(projectFile, false));
  }
}
