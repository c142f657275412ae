/*
 * Holds the sequence point state at which a step began and whether that step is a step into.
 */
using System.Collections.Immutable;
using JetBrains.Annotations;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.Client.Steppers;

public record ThreadSteppingState(
  [CanBeNull] SequencePointState InitialSequencePointState,
  bool IsInto)
{
}
