/*
 * Exposes the auto-using provider's import type resolver factory as a public static entry point
 * for completion code.
 */
using JetBrains.Annotations;
using JetBrains.DocumentManagers.Transactions;
using JetBrains.DocumentModel;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.AI.CSharp.CodeCompletion;
using JetBrains.MelbeTra.Feature.Services.CodeCompletion;
using JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure;
using JetBrains.MelbeTra.Feature.Services.CodeStructure;
using JetBrains.MelbeTra.HelperPsi;
using JetBrains.MelbeTra.Intentions.QuickFixes;
using JetBrains.MelbeTra.Intentions.QuickFixes.Data;
using JetBrains.MelbeTra.Intentions.QuickFixes.Generators;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Modules;
using JetBrains.MelbeTra.Psi.Parsing;
using JetBrains.MelbeTra.Psi.Resolve;
using JetBrains.MelbeTra.Psi.Text;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Completion;

public static class FullLineCompletionUtils
{
  /// <summary>
  /// The context must be non-null, as the annotation requires. It is passed straight to
  /// AutoUsingProvider, and nothing is added or cached here.
  /// </summary>
  public static ImportTypeResolver TypeResolverFactory([NotNull] ITreeNode context)
  {
    return AutoUsingProvider.TypeResolverFactory(context);
  }
}
