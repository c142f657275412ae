// Stand-in for the vendor platform's ILanguageManager: the services of each language, and the language of a file.
using System;

namespace JetBrains.MelbeTra.Psi
{
  public interface ILanguageManager
  {
    /// <summary>The service of type T registered for the language (a [Language] component), or null.</summary>
    T TryGetService<T>(PsiLanguageType language) where T : class;

    /// <summary>The language's service of the type; the language must have one.</summary>
    T GetService<T>(PsiLanguageType language) where T : class =>
      TryGetService<T>(language) ?? throw new System.InvalidOperationException($"{language} has no {typeof(T).Name}");

    /// <summary>Every service of type T registered for the language ([Language] components).</summary>
    System.Collections.Generic.IEnumerable<T> GetServices<T>(PsiLanguageType language) where T : class;

    /// <summary>The same services, created once for the language and kept.</summary>
    System.Collections.Generic.IEnumerable<T> TryGetCachedServices<T>(PsiLanguageType language) where T : class => GetServices<T>(language);

    /// <summary>The language of a file of the given name, by its extension; null when none is known.</summary>
    PsiLanguageType GetLanguageByFileName(string fileName);
  }
}
