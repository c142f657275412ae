/*
 * Answers the inline-prompt detector's IsUnresolvedSymbol call by reporting whether a requested
 * range of a document holds a syntax error or a reference that does not resolve. The constructor
 * registers one async handler, and the class keeps no other state. Inside the handler the code
 * looks up the document, checks its version, finds its PSI file and then walks the tree nodes at
 * the range. FindReferencesInRange and GetReferences gather the references to check. Each failed
 * lookup logs an error and answers false.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.Parts;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.MelbeTra.Feature.Services.Refactorings;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Resolve;
using JetBrains.MelbeTra.Psi.Resx.Utils;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.RdBackend.Common.Features.PatchSynchronizationEngine;
using JetBrains.RdBackend.Common.Features.Util.Ranges;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Components;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.CSharp.Tree;

namespace JetBrains.Rider.Backend.Features.AI.InlinePromptDetector;

[SolutionComponent(Instantiation.DemandAnyThreadSafe)]
[ZoneMarker(typeof(ILanguageCSharpZone))]
public class RiderInlinePromptDetectorHost : IStartupActivity
{
  public RiderInlinePromptDetectorHost(SolutionModel solutionModel, ISolution solution, ILogger logger, IPsiFiles psiFiles, IDocumentHost documentHost)
  {
    solutionModel.GetCurrentSolution().GetAIInlinePromptDetectorModel().IsUnresolvedSymbol.SetAsync(async (lifetime, args) =>
    {
      // The whole check runs inside the lambda passed to CommitWithRetryBackgroundRead, and the
      // bool it returns becomes the reply to the protocol call.
      var result = await psiFiles.CommitWithRetryBackgroundRead(lifetime, () =>
      {
        var document = documentHost.TryGetDocument(args.DocumentId);
        // A missing document, or one kept in sync by a different synchronizer, has no version to
        // compare, so the request answers false.
        if (document?.DocumentSynchronizer is not PatchEngineDocumentSynchronizer patchEngine)
        {
          logger.Error($"Can't find document for {args.DocumentId}");
          return false;
        }

        // If the versions differ, the request's range was measured against other text and its
        // offsets could point at the wrong nodes, so the handler answers false instead of
        // guessing.
        if (!Equals(patchEngine.DocumentVersion, args.DocumentVersion))
        {
          logger.Error($"Document versions mismatch: " +
                       $"requestVersion={args.DocumentVersion}, " +
                       $"actualVersion={patchEngine.DocumentVersion}");
          return false;
        }

        var psiSourceFile = document.GetPsiSourceFile(solution);
        if (psiSourceFile == null)
        {
          logger.Error($"Can't find psi source file for {document}");
          return false;
        }

        // The cookie sets the compilation context until the lambda ends, and the Resolve calls
        // below run under it.
        using var _ = CompilationContextCookie.GetOrCreate(psiSourceFile.ResolveContext);

        var file = psiSourceFile.GetPrimaryPsiFile();
        if (file == null)
        {
          logger.Error($"Can't find psi file for {document}");
          return false;
        }

        // The protocol range is converted to a text range and then to a tree range before the
        // nodes covering it are looked up; an empty result falls through to false.
        foreach (var element in file.FindNodesAt(args.PsiElementRange.ToTextRange().ToTreeTextRange()))
        {
          // Any error element under a node answers true at once, before any reference is resolved.
          if (element.Descendants<IErrorElement>().Any())
          {
            return true;
          }
          var references = FindReferencesInRange(element, element.GetTreeTextRange());
          foreach (var reference in references)
          {
            // A single reference whose resolve error type is not acceptable is enough to answer
            // true.
            if (!reference.Resolve().Info.ResolveErrorType.IsAcceptable)
            {
              return true;
            }
          }
        }

        return false;
      });
      return result;
    });
  }

  /// <summary>
  /// Lazily walks the node and every descendant and keeps only the references lying inside
  /// targetRange. A reference can appear twice, because an identifier and its parent both yield the
  /// parent's references.
  /// </summary>
  private static IEnumerable<IReference> FindReferencesInRange(ITreeNode targetNode, TreeTextRange targetRange)
  {
    return targetNode.ThisAndDescendants().ToEnumerable()
                    .SelectMany(node => GetReferences(node))
                    .Where(reference => reference.GetTreeTextRange().ContainedIn(ref targetRange));
  }

  /// <summary>
  /// An identifier is redirected to its parent, so the parent's first-class references are used; a
  /// null node gives an empty collection.
  /// </summary>
  private static ReferenceCollection GetReferences(ITreeNode? node)
  {
    if (node is ICSharpIdentifier identifier)
      return GetReferences(identifier.Parent);
    return node?.GetFirstClassReferences() ?? ReferenceCollection.Empty;
  }
}
