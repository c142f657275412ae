// Stand-in for the vendor platform's CachingLanguageSpecificImpl: a language's service of a type,
// asked of the language manager once a language.
using System.Collections.Concurrent;

namespace JetBrains.MelbeTra.Psi
{
  public class CachingLanguageSpecificImpl<T> where T : class
  {
    private readonly ILanguageManager myLanguageManager;
    private readonly ConcurrentDictionary<PsiLanguageType, T> myServices = new ConcurrentDictionary<PsiLanguageType, T>();

    public CachingLanguageSpecificImpl(ILanguageManager languageManager) => myLanguageManager = languageManager;

    public T this[PsiLanguageType language] => language == null ? null : myServices.GetOrAdd(language, myLanguageManager.TryGetService<T>);
  }
}
