/*
 * Runs the backend side of the AI code converter in two flows. On paste, while the feature is
 * enabled, it marks where the paste starts and lets the normal paste run. It then queues a request
 * to the frontend with the pasted text and the range it now covers. When the frontend sends back
 * converted code through ApplyConvertedCode, the handler block-comments the original selection and
 * inserts the converted code after it. It then commits and formats that span. Failures to find the
 * document, PSI file, project file or text control come back as ConvertedCodeError messages.
 */
using System.Linq;
using System.Text;
using JetBrains.Application.DataContext;
using JetBrains.Application.Parts;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.Components;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.DocumentModel;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.RdBackend.Common.Features.TextControls;
using JetBrains.MelbeTra.Feature.Services.BulbActions;
using JetBrains.MelbeTra.Feature.Services.Clipboard;
using JetBrains.MelbeTra.Feature.Services.Comment;
using JetBrains.MelbeTra.Feature.Services.Util;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CodeStyle;
using JetBrains.MelbeTra.Psi.Transactions;
using JetBrains.Rider.Model;
using JetBrains.Rd.Tasks;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.TextControl;
using JetBrains.TextControl.CodeWithMe;
using JetBrains.TextControl.DataContext;
using JetBrains.Threading;
using JetBrains.Util;
using JetBrains.Diagnostics;

namespace JetBrains.Rider.Backend.Features.AI.Converter
{
  [SolutionComponent(Instantiation.DemandAnyThreadSafe)]
  public class AIConverterHandler
  {
    /// <summary>
    /// Bounds both the queued paste work and the HandlePaste call, so they stop with this
    /// component.
    /// </summary>
    private readonly Lifetime myLifetime;
    private readonly ISolution mySolution;
    private readonly AIConverterModel myAIConverterModel;
    private readonly Clipboard myClipboard;
    private readonly IThreading myThreading;
    private readonly IShellLocks myLocks;
    private readonly ITextControlManager myTextControlManager;

    public AIConverterHandler(Lifetime lifetime, ISolution solution, SolutionModel solutionModel,
      ClipboardManager clipboardManager, Clipboard clipboard, IThreading threading, IShellLocks locks, ITextControlManager textControlManager)
    {
      myLifetime = lifetime;
      mySolution = solution;
      myAIConverterModel = solutionModel.GetCurrentSolution().GetAIConverterModel();
      myClipboard = clipboard;
      myThreading = threading;
      myLocks = locks;
      myTextControlManager = textControlManager;

      // The handler gets the next paste action and must call it exactly once, or the user's paste
      // never happens.
      clipboardManager.RegisterPasteHandler(lifetime, ClipboardHandler.Of(HandlePaste, ClipboardHandlerPriority.SOLUTION_FEATURE));

      myAIConverterModel.ApplyConvertedCode.SetAsync(async (lt, parameters) =>
      {
        var documentHost = mySolution.GetDocumentHost();
        var document = documentHost.TryGetDocument(parameters.DocumentId);
        
        if (document == null)
          return new ConvertedCodeError("Document not found"); 

        return await ShellLifetimes.StartMainRead<ConvertedCodeResult>(lt, () =>
        {
          var textRange = new TextRange(parameters.SelectionRange.StartOffset, parameters.SelectionRange.EndOffset);
          // Greedy on both ends, so the marker grows to take in text added at its edges, including
          // the code inserted at its end, and the later formatting then spans that code too.
          var rangeMarker = new RangeMarker(document, textRange)
            { IsGreedyToLeft = true, IsGreedyToRight = true };
          var psiSourceFile = document.GetPsiSourceFile(mySolution);
          
          if (psiSourceFile == null)
            return new ConvertedCodeError("Can't retrieve psi source file");
          
          // Only the first project item at the location is checked; if it isn't a project file,
          // this returns an error.
          var projectFile = mySolution.FindProjectItemsByLocation(document.Location).FirstOrDefault() as IProjectFile;

          if (projectFile == null)
            return new ConvertedCodeError("Project file not found");

          var textControl = myTextControlManager.LastFocusedTextControlPerClient.ForCurrentClient();
          
          if (textControl == null)
            return new ConvertedCodeError("Text control can't be retrieved");

          // Commenting can change the text length, so the insertion below reads its offset from
          // the marker, which tracks edits, not from the fixed textRange.
          HandleCommentCode(document, textRange, projectFile, textControl);

          var codeBuilder = new StringBuilder();
          // The leading newline puts the converted code on a line after the end of the selection.
          codeBuilder.AppendLine();
          codeBuilder.Append(parameters.ConvertedCode);
         
          
          myLocks.ExecuteWithWriteLock(() =>
          {
            document.InsertText(rangeMarker.Range.EndOffset, codeBuilder.ToString());
          });

          var psiServices = psiSourceFile.GetPsiServices();

          // Commits so the PSI sees the inserted text before the formatter works on it.
          psiServices.Files.CommitAllDocuments();

          using (var psiTransactionCookie = new PsiTransactionCookie(psiServices,
                   DefaultAction.Commit, "Code formatting"))
          {
            CodeFormatterHelper.Format(psiSourceFile.PrimaryPsiLanguage, mySolution, rangeMarker.DocumentRange);
            
            psiTransactionCookie.Commit();
          }

          return new ConvertedCodeSuccess();
        });
      });
    }
    

    private void HandleCommentCode(RiderDocument document, TextRange range, IProjectFile projectFile,
      ITextControl textControl)
    {
      var commentActionUtil = Shell.Instance.GetComponent<CommentActionUtil>();
      var documentRange = new DocumentRange(document, range);
      
      // If no block-comment provider is found, NotNull throws with the quoted expression instead
      // of returning a ConvertedCodeError.
      var (provider, file) = commentActionUtil.GetBlockCommentProvider(documentRange, projectFile, strictAvailability: true).NotNull(
        "commentActionUtil.GetBlockCommentProvider(\n" +
        "      documentRange, projectFile, strictAvailability: true)");
      
      BulbActionCommands.RunAndForget(
        CommentActionUtil.CreateCommand(tc =>
          commentActionUtil.ExecuteBlockComment(provider, file, tc, projectFile,
            documentRange
          )), file.GetSolution(), textControl, "Comment code");
    }

    /// <summary>
    /// False when the model value is unset as well as when it is false.
    /// </summary>
    public bool IsPasteAIConverterEnabled => myAIConverterModel.IsPasteAIConverterEnabled.HasTrueValue();

    private void HandlePaste(IDataContext context, DelegateExecute nextExecute)
    {
      // When still false, finally runs the normal paste, so every early return below still pastes.
      var handled = false;
      
      try
      {
        if (!IsPasteAIConverterEnabled) return;

        var textControl = context.GetData(TextControlDataConstants.TEXT_CONTROL);
      
        if (textControl == null) return;

        var textControlId = textControl.GetTextControlId();
        
        if (textControlId == null) return;

        var selection = textControl.Selection;
        var pastedText = myClipboard.GetText();
        
        // Multiple carets or an empty clipboard fall back to a plain paste.
        if (selection.Ranges.Value.Count > 1 || string.IsNullOrEmpty(pastedText)) return;

        var offset = textControl.Caret.Offset();
        
        // With a selection of 10..20, the paste replaces it, so the start is 10; with no
        // selection, it is the caret offset.
        var startOffset =
          selection.HasSelection() ? selection.OneDocRangeWithCaret().StartOffset : offset;

        // A marker, not a raw offset, so the start position follows the edits the paste makes.
        var pasteOffsetMarker = new DocumentRange(textControl.Document, startOffset).CreateRangeMarker();

        // Set before the paste runs, so an exception from it can't make finally paste a second
        // time.
        handled = true;
          
        nextExecute();

        // If the paste invalidated the marker, no conversion request is sent.
        if (!pasteOffsetMarker.IsValid) return;
        
        myLocks.Queue(myLifetime, "Handle paste AI converter", () =>
        {
          TextRange textRange;
       
          using (ReadLockCookie.Create())
          {
            // The range runs from the marker to the caret after the paste: a start of 10 with the
            // caret at 35 gives 10..35.
            textRange = new TextRange(pasteOffsetMarker.DocumentRange.TextRange.StartOffset, textControl.Caret.Offset());
          }

          var rdTextRange = new RdTextRange(textRange.StartOffset, textRange.EndOffset);

          // Fire and forget: the call's result is not awaited or used here.
          myAIConverterModel.HandlePaste.Start(myLifetime, new HandlePasteArgs(textControlId, pastedText, rdTextRange)).AsTask().NoAwait();
        });
      }
      finally
      {
        if (!handled)
        {
          nextExecute();
        }
      }
    }
  }
}
