/*
 * Immutable carrier that brings the solution, document and comma offset from the protocol data
 * rule to the flip action through the data context. Solution and document may be null when they
 * could not be resolved, and the action then only logs a warning.
 */
using JetBrains.Annotations;
using JetBrains.Application.DataContext;
using JetBrains.DocumentModel;
using JetBrains.ProjectModel;

namespace JetBrains.Rider.Backend.Features.Intentions.Flip;

public class RiderFlipAroundCommaContext
{
  [CanBeNull]
  public ISolution? Solution { get; }

  [CanBeNull]
  public IDocument? Document { get; }

  /// <summary>
  /// Used unchanged as a PSI tree offset when looking up the comma node.
  /// </summary>
  public int CommaNodeOffset { get; }

  public RiderFlipAroundCommaContext(ISolution? solution, IDocument? document, int commaNodeOffset)
  {
    Solution = solution;
    Document = document;
    CommaNodeOffset = commaNodeOffset;
  }
}

internal static class RiderFlipAroundCommaDataConstants
{
  /// <summary>
  /// The data-context key under which the flip context is stored and read; it is named after the
  /// context class.
  /// </summary>
  [NotNull]
  public static readonly DataConstant<RiderFlipAroundCommaContext> RIDER_FLIP_AROUND_COMMA_CONTEXT =
    new(nameof(RiderFlipAroundCommaContext));
}
