/*
 * Serves two asynchronous requests from the current solution's formatter model: the indent
 * settings of a file, and the formatting operations for a text range. The constructor registers
 * both handlers. Each handler runs as a background read after a PSI commit, with retry, bound to
 * the request lifetime. Both resolve a project model node id to a project file and then to its
 * source file, throwing ArgumentException when either is missing. The formatter's operations are
 * then translated, offset by offset, into protocol model types.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.DocumentModel;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.RdBackend.Common.Features.Actions;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.RdBackend.Common.Features.Languages;
using JetBrains.RdBackend.Common.Features.Util.Ranges;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CodeStyle;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.CSharp.Format;
using JetBrains.MelbeTra.Psi.CSharp.Syntax;
using JetBrains.MelbeTra.Psi.Format;
using JetBrains.MelbeTra.Psi.Format.FileChangeAccu;
using JetBrains.MelbeTra.Psi.Impl.CodeStyle;
using JetBrains.MelbeTra.Psi.Syntax;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Rider.Model;
using JetBrains.Text;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Formatter
{
  [SolutionComponent]
  public class RiderFormatterHost
  {
    private ISolution Solution { get; }

    public RiderFormatterHost(SolutionModel solutionModel, IDocumentHost documentHost, ISolution solution)
    {
      Solution = solution;
    
      // Handlers are attached to the formatter model of whichever solution is current when this
      // component is constructed.
      var model = solutionModel.GetCurrentSolution().GetFormatterModel();
      model.RequestFormattingInstructions.SetAsync(DoRequestFormattingInstructions);
      model.GetIndentSettings.SetAsync(DoGetIndentSettings);
    }

    /// <summary>
    /// entityId is a project model node id; only the first project file it resolves to is used.
    /// </summary>
    private Task<IndentSettings> DoGetIndentSettings(Lifetime lifetime, int entityId)
    {
      return Solution.GetPsiServices().Files.CommitWithRetryBackgroundRead<IndentSettings>(lifetime, () =>
      {
        var projectFile = SolutionExplorerDataRuleProvider.GetProjectModelElements([entityId], Solution)
          .OfType<IProjectFile>().FirstOrDefault();
        if (projectFile == null)
          throw new ArgumentException($"{nameof(projectFile)} == null, entityId = {entityId}");

        var sourceFile = projectFile.ToSourceFile();
        if (sourceFile == null)
          throw new ArgumentException($"{nameof(sourceFile)} == null, entityId = {entityId}");
        
        var formatSettingsKeyBase = GlobalFormatSettingsHelper.GetFormatterSettings(sourceFile);
        // The continuation indent is derived: with INDENT_SIZE 4 and CONTINUOUS_INDENT_MULTIPLIER
        // 2 it is 8. alignToFirstSelector is true only when alignment fills with normal spaces.
        return new IndentSettings(
          formatSettingsKeyBase.INDENT_SIZE,
          formatSettingsKeyBase.TAB_WIDTH,
          formatSettingsKeyBase.INDENT_SIZE * formatSettingsKeyBase.CONTINUOUS_INDENT_MULTIPLIER,
          useTabs: formatSettingsKeyBase.INDENT_STYLE == IndentStyle.TABS,
          alignToFirstSelector: formatSettingsKeyBase.ALIGNMENT_TAB_FILL_STYLE == AlignmentTabFillStyle.USE_NORMAL_SPACES
        );
      });
    }

    /// <summary>
    /// Unlike DoGetIndentSettings, the exceptions thrown here do not include the requested node id.
    /// </summary>
    private Task<FormattingInstructions> DoRequestFormattingInstructions(Lifetime lifetime, RdFormatTask request)
    {
      return Solution.GetPsiServices().Files.CommitWithRetryBackgroundRead<FormattingInstructions>(lifetime, () =>
      {
        var projectFile = SolutionExplorerDataRuleProvider.GetProjectModelElements([request.ProjectModelNodeId], Solution)
          .OfType<IProjectFile>().FirstOrDefault();
        if (projectFile == null)
          throw new ArgumentException("projectFile == null");

        var sourceFile = projectFile.ToSourceFile();
        if (sourceFile == null)
          throw new ArgumentException("sourceFile == null");

        var document = sourceFile.Document;
        var formatter = sourceFile.PrimaryPsiLanguage.Formatter();
        if (formatter == null)
          throw new ArgumentException("formatter == null");
      
        // The protocol range becomes a document range in this file and is formatted as one task
        // with the default profile.
        var documentRange = request.Range.ToTextRange().CreateDocumentRange(document);
        var formatTask = new DocumentRangeFormatTask(documentRange, CodeFormatProfile.DEFAULT);
        // The formatter is asked to return its changes and to fall back to defaults where it
        // cannot determine settings; operations are requested sorted, and Select keeps that order
        // in the list.
        var operations = formatter
          .CalculateFormattingChanges(new[] { formatTask }, sourceFile,
            new AdditionalFormatterParameters(returnChanges: true,
              useDefaultIfCannotDetermine: true))
          .GetAllFormatterOperations(toSorted: true).Select(op =>
          {
            // Each pair holds the offset in First and the operation in Second; the offset is
            // converted once, before the type switch.
            var rdOffset = ToRd(op.First);
            // Any operation type other than these three makes the whole request fail with
            // ArgumentOutOfRangeException.
            return op.Second switch
            {
              IndentRegionOperation indentRegionOperation => new FormatterOperationWithOffset(rdOffset, new RdIndentRegionOperation(
                ToRd(indentRegionOperation.Position),
                new RdIndentDelta(indentRegionOperation.IndentDelta.IndentType, indentRegionOperation.IndentDelta.StandardIndentsDelta, indentRegionOperation.IndentDelta.AdditionalDelta.ToRdWhitespace()),
                indentRegionOperation.Flags,
                indentRegionOperation.Language.Formatter.LanguageType.ToRdLanguage(),
                indentRegionOperation.PositionToClose
              )),
              LineBreakChangeInfo whitespaceChangeInfo => new FormatterOperationWithOffset(rdOffset, new RdLineBreakChangeInfo(
                whitespaceChangeInfo.LineBreaksNum,
                whitespaceChangeInfo.ChangeSettings,
                whitespaceChangeInfo.Range.ToRdTextRange()
              )),
              WhitespaceChangeInfo whitespaceChangeInfo => new FormatterOperationWithOffset(rdOffset, new RdWhitespaceChangeInfo(
                whitespaceChangeInfo.Whitespace.ToRdWhitespace(),
                whitespaceChangeInfo.AlignInColumnsId,
                whitespaceChangeInfo.Range.ToRdTextRange()
              )),
              
              _ => throw new ArgumentOutOfRangeException()
            };
          }).ToList();
      
        return new FormattingInstructions(operations);
      });
    }

    /// <summary>
    /// Copies offset, orientation and order number field by field into the protocol type.
    /// </summary>
    private RdIndentOperationOffset ToRd(IndentOperationOffset op)
    {
      return new RdIndentOperationOffset(op.Offset, op.Orientation, op.OrderNum);
    }
  }
}
