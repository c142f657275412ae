/*
 * Daemon stage process that finds documentation comments in each PSI file of the source file and
 * renders their XML doc to HTML. For each rendered comment it emits a gutter mark and a fold over
 * the same range. Execute runs the scan and then commits everything the consumer has collected. A
 * list of owner nodes that have already been handled is shared between the scan and the
 * per-comment step. Its purpose is to keep declarations under an already handled owner from
 * producing the comment again.
 */
using System;
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Feature.Services.QuickDoc.Render;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp.Parsing;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.MelbeTra.Resources.Shell;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace JetBrains.Rider.Backend.Features.DocRender;

[HighlightingSource(
  HighlightingTypes = [
    typeof(RiderInlineDocGutterMarkHighlighting),
    typeof(RiderInlineDocFoldingHighlighting)
  ])]
public class RiderInlineDocStageProcess : IDaemonStageProcess
{
  public required IDaemonProcess DaemonProcess { get; init; }

  public required IPsiSourceFile SourceFile { get; init; }

  public required IHighlightingConsumer Consumer { get; init; }

  public void Execute(Action<DaemonStageResult> committer)
  {
    DoExecute();
    committer(new DaemonStageResult(Consumer.CollectHighlightings()));
  }

  /// <summary>
  /// Returns the declaration itself if it is already a T, without checking the list. Otherwise it
  /// returns the nearest ancestor of type T, or null when there is none or that ancestor is in the
  /// list.
  /// </summary>
  private static T? TryFindUnvisited<T>(ITreeNode declaration, IReadOnlyCollection<ITreeNode> processedNodes)
    where T : class, ITreeNode
  {
    if (declaration is T result) return result;

    var parent = declaration.Parent;
    while (parent is not null and not T)
      parent = parent.Parent;

    if (parent is null) return null;

    return processedNodes.Contains(parent) ? null : parent as T;
  }

  /// <summary>
  /// Fetched from the shell once, when the instance is created.
  /// </summary>
  public XmlDocHtmlPresenter HtmlPresenter { get; } = Shell.Instance.GetComponent<XmlDocHtmlPresenter>();

  private void DoExecute()
  {
    // Tree offsets are turned into document ranges below, so tree and document text must agree.
    DaemonProcess.SourceFile.GetPsiServices().Files.AssertAllDocumentAreCommitted();

    foreach (var file in DaemonProcess.SourceFile.GetPsiFiles<KnownLanguage>())
    {
      var allFileNodes = file.Descendants<IDeclaration>().ToEnumerable().ToList();
      // Filled by ProcessDocCommentBlockAndOwnerCandidate and read by TryFindUnvisited.
      var multiDeclarationNodes = new List<ITreeNode>();

      foreach (var declaration in allFileNodes)
      {
        var declaredElement = declaration.DeclaredElement;
        if (declaredElement is null) continue;

        var docCommentBlockOwner = TryFindUnvisited<IDocCommentBlockOwner>(declaration, multiDeclarationNodes);
        var xmlDocOwnerTreeNode = TryFindUnvisited<IXmlDocOwnerTreeNode>(declaration, multiDeclarationNodes);
        // A doc comment block owner takes precedence. Otherwise an XML doc owner is used only when
        // its first child is a doc comment block.
        if (docCommentBlockOwner != null)
        {
          if (docCommentBlockOwner.DocCommentBlock is { } ownerDocCommentBlock)
          {
            ProcessDocCommentBlockAndOwnerCandidate(file, declaredElement, declaration, multiDeclarationNodes,
              ownerDocCommentBlock);
          }
        }
        else if (xmlDocOwnerTreeNode != null)
        {
          if (xmlDocOwnerTreeNode.Children().FirstOrDefault() is IDocCommentBlock docCommentBlock)
          {
            ProcessDocCommentBlockAndOwnerCandidate(file, declaredElement, declaration, multiDeclarationNodes,
              docCommentBlock);
          }
        }
        else if (DaemonProcess.InterruptFlag)
          throw new OperationCanceledException("Interrupted");
      }
    }
  }

  private void ProcessDocCommentBlockAndOwnerCandidate(IFile file,
    IDeclaredElement declaredElement,
    IDeclaration ownerCandidate,
    List<ITreeNode> processedOwners,
    IDocCommentBlock docCommentBlock)
  {
    var end = docCommentBlock.GetDocumentEndOffset();

    ITreeNode coveringComment = docCommentBlock;
    // Moves the start back over preceding whitespace tokens, so that indentation before the
    // comment is folded too. For example, "    /// <summary>" starts at the first space.
    while (coveringComment.PrevSibling?.NodeType == CSharpTokenType.WHITE_SPACE)
      coveringComment = coveringComment.PrevSibling;

    var start = coveringComment.GetDocumentStartOffset();

    var docCommentBlockRange = new DocumentRange(ref start, ref end);
    if (!docCommentBlockRange.IsValid()) return;


    var htmlText = GetPreprocessedHtmlTextFromOwner(file, ownerCandidate, declaredElement, docCommentBlock);
    // An empty rendering produces no highlighting at all.
    if (string.IsNullOrEmpty(htmlText)) return;

    var gutterMark = new RiderInlineDocGutterMarkHighlighting
    {
      Range = docCommentBlockRange
    };

    var fold = new RiderInlineDocFoldingHighlighting
    {
      Range = docCommentBlockRange,
      Text = htmlText,
      ParentGutterHighlighting = gutterMark
    };

    // The gutter mark is consumed first, then the fold that points to it. Both share one range.
    Consumer.ConsumeHighlighting(new HighlightingInfo(docCommentBlockRange, gutterMark));
    Consumer.ConsumeHighlighting(new HighlightingInfo(docCommentBlockRange, fold));

    // Records the comment's parent, or the candidate if there is none, so that later declarations
    // under the same owner are skipped.
    processedOwners.Add(docCommentBlock.Parent ?? ownerCandidate);
  }

  private string? GetPreprocessedHtmlTextFromOwner(
    IFile file,
    IDeclaration? owner,
    IDeclaredElement? declaredElement,
    IDocCommentBlock? docCommentBlock)
  {
    // Holds the file's resolve context for the rendering below. It is disposed when the method
    // returns.
    using var compilationContextCookie = CompilationContextCookie.GetOrCreate(file.GetResolveContext());

    XmlNode? xmlDoc;
    try
    {
      // The declared element's doc is tried first, then the owner's. Any exception leaves the
      // result null.
      xmlDoc = declaredElement.GetXMLDoc(true) ?? ((IXmlDocOwnerTreeNode)owner).GetXMLDoc(true);
    }
    catch
    {
      xmlDoc = null;
    }

    // As a last resort for type members, the XML is read straight from the comment block.
    if (xmlDoc is null && declaredElement is ITypeMember typeMember)
    {
      xmlDoc = docCommentBlock.GetXML(typeMember);
    }

    // `elementLinkCollector` is not passed, so the `<a href>` tags will not be rendered anyways
    var text = HtmlPresenter.Run(xmlDoc,
      SourceFile.PsiModule,
      new DeclaredElementInstance(declaredElement),
      file.Language).Text;

    // Removes the text from "<div class='definition'>" through the first "</div>" after it. For
    // example, "A<div class='definition'>sig</div>B" becomes "AB". If either marker is missing,
    // the text is returned as is.
    var definitionDivStart = text.IndexOf("<div class='definition'>", StringComparison.Ordinal);
    if (definitionDivStart == -1) return text;

    var definitionDivEnd = text.IndexOf("</div>", definitionDivStart, StringComparison.Ordinal);
    if (definitionDivEnd == -1) return text;
    definitionDivEnd += "</div>".Length;
    return text.Substring(0, definitionDivStart) + text.Substring(definitionDivEnd, text.Length - definitionDivEnd);
  }
}
