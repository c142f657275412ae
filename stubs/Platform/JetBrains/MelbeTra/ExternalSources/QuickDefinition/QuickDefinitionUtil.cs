// Stand-in for the vendor platform's QuickDefinitionUtil: the quick definitions of an element: each
// declaration of it in the solution's files, made into the product's result by its processor (under
// the read lock) and handed on with its occurrence while the lifetime lasts. The decompiled sources
// of compiled elements are not here, so a compiled element has no quick definition.
using System;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.Metadata.Reader.API;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Feature.Services.Occurrences.OccurrenceInformation;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.ExternalSources.QuickDefinition
{
  public class QuickDefinitionUtil<T> where T : class
  {
    private readonly IShellLocks myLocks;
    private readonly IQuickDefinitionElementProcessor<T> myElementProcessor;

    public QuickDefinitionUtil(IShellLocks locks, IQuickDefinitionElementProcessor<T> elementProcessor)
    {
      myLocks = locks;
      myElementProcessor = elementProcessor;
    }

    public void ConsumeDocumentPeekResults(IDeclaredElement element, IModuleReferenceResolveContext context, Action<T, IOccurrence> consumer, Lifetime lifetime)
    {
      foreach (var declaration in element.GetDeclarations())
      {
        if (!lifetime.IsAlive) return;
        T result;
        using (ReadLockCookie.Create())
        {
          var sourceFile = declaration.GetSourceFile();
          var projectFile = sourceFile?.ToProjectFile();
          if (sourceFile == null || projectFile == null) continue;
          result = myElementProcessor.Process(element, sourceFile, declaration, projectFile);
        }
        if (result != null) consumer(result, new DeclarationOccurrence(declaration));
      }
    }
  }
}
