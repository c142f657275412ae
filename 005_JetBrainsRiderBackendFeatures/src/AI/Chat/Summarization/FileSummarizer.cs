/*
 * Answers file summary requests from the chat host. It resolves a protocol document id to a PSI
 * source file and hands it to the file summarizer registered for that file's primary language.
 */
using JetBrains.Annotations;
using JetBrains.Application.Threading;
using JetBrains.DocumentModel;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.MelbeTra.Psi;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.AI.Chat.Summarization;

[SolutionComponent(InstantiationEx.LegacyDefault)]
public class FileSummarizer
{
  private readonly IDocumentHost myDocumentHost;
  private readonly ISolution mySolution;

  public FileSummarizer(IDocumentHost documentHost, ISolution solution)
  {
    myDocumentHost = documentHost;
    mySolution = solution;
  }

  public string GetSummary(RdDocumentId documentId)
  {
    // Callers must hold read access; the chat host calls this inside a committed background read.
    mySolution.Locks.AssertReadAccessAllowed();
    var document = myDocumentHost.TryGetDocument(documentId);
    // An unknown document returns null, while a document with no PSI source file returns an empty
    // string.
    if (document == null)
      return null;
    var psiFile = document.GetPsiSourceFile(mySolution);
    if (psiFile == null)
      return string.Empty;
    
    return GetSummary(psiFile);
  }
  
  private string GetSummary([NotNull] IPsiSourceFile file)
  {
    // Looks up the summarizer by primary PSI language, so C# files go to CSharpFileSummarizer. If
    // no summarizer exists for the language, or it returns null, the result is an empty string.
    return mySolution.GetComponent<ILanguageManager>()
      .TryGetService<IRiderFileSummarizer>(file.PrimaryPsiLanguage)?.GetSummary(file) ?? string.Empty;
  }
}
