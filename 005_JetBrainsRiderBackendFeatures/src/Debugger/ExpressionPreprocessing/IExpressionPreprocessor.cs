/*
 * Rewrites debugger expressions at two levels. The manager takes a PSI source file, while the
 * preprocessor works on a parsed file. Both also take a document range. Both may return null
 * instead of a rewritten expression.
 */
using JetBrains.Annotations;
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.Rider.Backend.Features.Debugger.ExpressionPreprocessing;

public interface IExpressionPreprocessor {
  [CanBeNull]
  string PreprocessExpression([NotNull] string expresion,
                              [NotNull] IFile file, DocumentRange range);
}


public interface IExpressionPreprocessorManager {
  [CanBeNull]
  string PreprocessExpression([NotNull] string expression,
                              [NotNull] IPsiSourceFile psiSourceFile,
                              DocumentRange range);
}
