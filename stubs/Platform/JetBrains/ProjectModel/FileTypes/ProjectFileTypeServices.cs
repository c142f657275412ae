// Stand-in for the vendor platform's services of the project file types: the [ProjectFileType]
// classes that the running zones allow, created on first request for the file type they are marked
// with (or a base of it).
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.Application.Environment.RunsProducts;

namespace JetBrains.ProjectModel.FileTypes
{
  [ShellComponent]
  public class ProjectFileTypeServices : IProjectFileTypeServices
  {
    private readonly ProductConfigurations myConfigurations;
    private readonly ComponentContainer myContainer;
    private readonly ConcurrentDictionary<(Type, ProjectFileType), object> myServices = new ConcurrentDictionary<(Type, ProjectFileType), object>();

    public ProjectFileTypeServices(ProductConfigurations configurations, ComponentContainer container)
    {
      myConfigurations = configurations;
      myContainer = container;
    }

    /// <summary>Each service of the kind that the file type (or a base of it) has, created anew.</summary>
    public System.Collections.Generic.IEnumerable<T> GetServices<T>(ProjectFileType projectFileType) where T : class =>
      projectFileType == null ? Enumerable.Empty<T>() : myConfigurations.Types
        .Where(t => !t.IsAbstract && typeof(T).IsAssignableFrom(t) && myConfigurations.IsAllowed(t)
          && t.GetCustomAttributes<ProjectFileTypeAttribute>(false).Any(a => a.ProjectFileType.IsInstanceOfType(projectFileType)))
        .Select(type => (T)myContainer.CreateInstance(type)).ToList();

    public T TryGetService<T>(ProjectFileType projectFileType) where T : class
    {
      if (projectFileType == null) return null;
      return (T)myServices.GetOrAdd((typeof(T), projectFileType), _ =>
      {
        var type = myConfigurations.Types.FirstOrDefault(t => !t.IsAbstract && typeof(T).IsAssignableFrom(t) && myConfigurations.IsAllowed(t)
          && t.GetCustomAttributes<ProjectFileTypeAttribute>(false).Any(a => a.ProjectFileType.IsInstanceOfType(projectFileType)));
        return type == null ? null : myContainer.CreateInstance(type);
      });
    }
  }
}
