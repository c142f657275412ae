// Stand-in for the vendor platform's language manager: the services of each language are the [Language] classes that the running zones allow, created on first request; a file's language comes from its extension (C# and VB here).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.Application.Environment.RunsProducts;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.VB;

namespace JetBrains.MelbeTra.Psi
{
  [ShellComponent]
  public class LanguageManager : ILanguageManager
  {
    private readonly ProductConfigurations myConfigurations;
    private readonly ComponentContainer myContainer;
    private readonly ConcurrentDictionary<(Type, PsiLanguageType), object> myServices = new ConcurrentDictionary<(Type, PsiLanguageType), object>();

    private static readonly Dictionary<string, PsiLanguageType> ourExtensions = new Dictionary<string, PsiLanguageType>(StringComparer.OrdinalIgnoreCase)
    {
      { ".cs", CSharpLanguage.Instance },
      { ".vb", VBLanguage.Instance }
    };

    /// <summary>The shell's language manager.</summary>
    public static LanguageManager Instance => JetBrains.MelbeTra.Resources.Shell.Shell.Instance.GetComponent<LanguageManager>();

    public LanguageManager(ProductConfigurations configurations, ComponentContainer container)
    {
      myConfigurations = configurations;
      myContainer = container;
    }

    public T TryGetService<T>(PsiLanguageType language) where T : class
    {
      if (language == null) return null;
      return (T)myServices.GetOrAdd((typeof(T), language), _ =>
      {
        var type = myConfigurations.Types.FirstOrDefault(t => !t.IsAbstract && typeof(T).IsAssignableFrom(t) && myConfigurations.IsAllowed(t)
          && t.GetCustomAttributes<LanguageAttribute>(false).Any(a => a.LanguageType.IsInstanceOfType(language)));
        return type == null ? null : myContainer.CreateInstance(type);
      });
    }

    /// <summary>The language's service of the type; fails where the language has none.</summary>
    public T GetService<T>(PsiLanguageType language) where T : class =>
      TryGetService<T>(language) ?? throw new InvalidOperationException($"{language} has no {typeof(T).Name}");

    public IEnumerable<T> GetServices<T>(PsiLanguageType language) where T : class
    {
      if (language == null) return Enumerable.Empty<T>();
      return (IEnumerable<T>)myServices.GetOrAdd((typeof(IEnumerable<T>), language), _ =>
        myConfigurations.Types.Where(t => !t.IsAbstract && typeof(T).IsAssignableFrom(t) && myConfigurations.IsAllowed(t)
            && t.GetCustomAttributes<LanguageAttribute>(false).Any(a => a.LanguageType.IsInstanceOfType(language)))
          .Select(t => (T)myContainer.CreateInstance(t)).ToList());
    }

    public PsiLanguageType GetLanguageByFileName(string fileName) =>
      ourExtensions.TryGetValue(Path.GetExtension(fileName ?? ""), out var language) ? language : null;
  }
}
