/*
 * Serves the protocol's two formatting calls with the code formatter and the default profile.
 * DoFormatText parses a standalone string with the language's own lexer and parser in an empty
 * module, formats the requested range and returns the text of the whole parsed file. DoFormat
 * formats a range of an open document in place, under a write lock and an auto-commit cookie. Both
 * fail with an ArgumentException-faulted task when the language or source file cannot be resolved.
 * Both convert the protocol range with ToTreeTextRange.
 */
using System;
using JetBrains.Core;
using JetBrains.DocumentModel;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.RdBackend.Common.Features.Languages;
using JetBrains.RdBackend.Common.Features.ProjectModel;
using JetBrains.RdBackend.Common.Features.Util.Ranges;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CodeStyle;
using JetBrains.MelbeTra.Psi.ExtensionsAPI.Tree;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Parsing;
using JetBrains.MelbeTra.Psi.Transactions;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Backend.Features.Documents;
using JetBrains.Rider.Model;
using JetBrains.Text;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Formatter
{
  [SolutionComponent]
  public class FormatterHost
  {
    private readonly RiderDocumentHost myDocumentHost;
    private readonly ISolution mySolution;

    public FormatterHost(
      ILogger logger,
      RiderDocumentHost documentHost,
      SolutionModel solutionModel,
      ISolution solution)
    {
      myDocumentHost = documentHost;
      mySolution = solution;

      // Both handlers are registered on the current solution's formatter model when the component
      // is constructed.
      JetBrains.Rider.Model.SolutionFormatterModelEx.GetFormatterModel(RiderProjectModelExtensions.GetCurrentSolution(solutionModel))
        .DoFormatDocument.Set(DoFormat);
      JetBrains.Rider.Model.SolutionFormatterModelEx.GetFormatterModel(RiderProjectModelExtensions.GetCurrentSolution(solutionModel))
        .DoFormatText.Set(DoFormatText);
    }

    private RdTask<string> DoFormatText(Lifetime lifetime, RdStringRange range)
    {
      var psiLanguageType = range.Language.ToPsiLanguage(JetBrains.MelbeTra.Psi.Languages.Instance);

      var service = psiLanguageType?.LanguageService();

      // A language the PSI does not know, or one without a language service, faults the task
      // instead of throwing to the caller.
      if (psiLanguageType == null || service == null)
        return RdTask<string>.Faulted(new ArgumentException(
          "psiLanguageType == null || psiLanguageType.LanguageService() == null"));

      // The text belongs to no project, so it is parsed in an empty module tied to the solution.
      var psiModule = new EmptyPsiModule(mySolution);

      var psiLanguageService = psiLanguageType.LanguageService();
      if (psiLanguageService == null)
        return RdTask<string>.Faulted(
          new ArgumentException("service == null"));


      using (ReadLockCookie.Create())
      {
        var lexer = psiLanguageService
          .GetPrimaryLexerFactory()
          .CreateLexer(new StringBuffer(range.String))
          .ToCachingLexer();
        var psiBuilder = psiLanguageService.CreateParser(lexer, psiModule, null);
        var file = psiBuilder.ParseFile();

        // The parsed tree is given a sandbox in the empty module before formatting. The range
        // offsets are relative to range.String, not to any document.
        file.CreateSandBoxFor(psiModule, psiLanguageType);
        CodeFormatterHelper.FormatFileRange(file, ToTreeTextRange(range.Range.ToTextRange()),
          CodeFormatProfile.DEFAULT);
        
        // The result is the whole formatted string, including text outside the range.
        return RdTask<string>.Successful(file.GetText());
      }
    }

    private RdTask<Unit> DoFormat(Lifetime lifetime, RdDocumentRange range)
    {
      var psiLanguageType = range.Language.ToPsiLanguage(JetBrains.MelbeTra.Psi.Languages.Instance);

      if (psiLanguageType == null)
        return RdTask<Unit>.Faulted(new ArgumentException("psiLanguageType == null"));

      using (WriteLockCookie.Create($"{nameof(Features)}\\{nameof(Formatter)}\\{nameof(FormatterHost)}.cs", nameof(DoFormat)))
      {
        // The document comes from RiderDocumentHost. An unknown document or one without a PSI
        // source file faults with "psiSourceFile == null".
        var hostDocument = myDocumentHost.TryGetHostDocument(range.Document);
        var psiSourceFile = hostDocument?.GetPsiSourceFile(mySolution);

        if (psiSourceFile == null)
          return RdTask<Unit>.Faulted(new ArgumentException("psiSourceFile == null"));

        // Formatting edits go through the PSI. The auto-commit cookie commits them back to the
        // document, updating caches, when the block exits.
        using (mySolution.GetPsiServices().CreateAutoCommitCookieWithCachesUpdate("Format"))
        {
          CodeFormatterHelper.FormatFileRange(
            psiSourceFile.GetPsiFile(psiLanguageType,
              new DocumentRange(hostDocument, range.Range.ToTextRange())), ToTreeTextRange(range.Range.ToTextRange()),
            CodeFormatProfile.DEFAULT);
          return RdTask<Unit>.Successful(Unit.Instance);
        }
      }
    }

    private static TreeTextRange ToTreeTextRange(TextRange range)
    {
      // The range keeps its start and length, for example start 10 and end 25 become tree offset
      // 10 with length 15.
      return TreeTextRange.FromLength(new TreeOffset(range.StartOffset), range.Length);
    }
  }
}
