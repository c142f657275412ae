using System.Collections.Generic;
using JetBrains.Application.Threading;
using JetBrains.Application.Threading.Tasks;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Util;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features;
using JetBrains.MelbeTra.Feature.Services.ExternalSources.Core;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.AssemblyExplorer.ObjectModel;
using JetBrains.Rider.Model.ExternalSources;
using JetBrains.Rd.Base;
using JetBrains.Symbols;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.AssemblyExplorer
{
  [SolutionComponent]
  public class ExternalSourceDirectoriesHost
  {
    private readonly ILogger myLogger;

    public ExternalSourceDirectoriesHost(ISolution solution, INavigationDecompilationCache decompilationCache, IEnumerable<ISourcesCache> sourcesCaches, ILogger logger)
    {
      myLogger = logger;

      var cacheDirectory = decompilationCache.CacheStructure.CacheDirectory;
      var list = new List<string> {cacheDirectory.FullPath};
      // The path is added to the list before creation is attempted, so a directory that cannot be
      // created is still reported.
      EnsureDirectoryCreated(cacheDirectory);
      
      foreach (var sourcesCache in sourcesCaches)
      {
        var directory = sourcesCache.PrimaryCacheDir;
        EnsureDirectoryCreated(directory);
        list.Add(directory.FullPath);
      }

      RdReactiveEx.SetValue(solution.GetProtocolSolution().GetProjectModelTasks().ExternalSourceDirectories, list);
    }
    
    private void EnsureDirectoryCreated(FileSystemPath path)
    {
      // Catch logs any exception, including the one thrown for a relative path, so a single bad
      // directory does not stop the constructor or the publishing of the list.
      myLogger.Catch(() =>
      {
        if (!path.IsAbsolute)
          throw new System.InvalidOperationException("Absolute path is expected here");
        
        if (path.ExistsDirectory)
          return;
        
        path.CreateDirectory();
      });
    }
  }
}
