/*
 * Per-language support for generated documentation comments on declarations. It decides whether a
 * declaration qualifies, builds its context entry, finds the target declaration from a tree node,
 * and reads its doc text. It also writes new doc text back, returning the document range that was
 * affected.
 */
using System.Collections.Generic;
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.AI.DocGen;

public interface IAiDocGenSupportProvider
{
  bool IsApplicableForInlay(IDeclaration declaration);
  bool IsApplicable(IDeclaration declaration);
  ContextEntry CalculateContext(IDeclaration declaration);
  DocumentRange UpdateDocText(IDocument document, IDeclaration declaration, string newDocText);
  DocumentRange UpdateDocUnderTransaction(IDeclaration declaration, DocumentRange docRange, string newDocText);
  /// <summary>
  /// The return type is nullable, so a node with no matching declaration yields null.
  /// </summary>
  IDeclaration? FindTarget(ITreeNode node);
  IEnumerable<string> GetText(IDeclaration declaration);
}
