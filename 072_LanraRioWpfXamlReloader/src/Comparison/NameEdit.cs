/*
 * Turns a name's before and after values into an insert, delete or update edit, or into no edit
 * when nothing changed.
 */
using JetBrains.Annotations;

namespace LanraRio.Wpf.XamlReloader.Comparison;

public record NameEdit(EditKind Kind, [CanBeNull] string OldName, [CanBeNull] string NewName)
{
  /// <summary>
  /// Both null or equal names yield null; for example, prev "A" and next "B" match no earlier arm
  /// and fall through to Update.
  /// </summary>
  [CanBeNull]
  public static NameEdit TryCreate([CanBeNull] string prev, [CanBeNull] string next) => (prev, next) switch
  {
    (null, not null) => new NameEdit(EditKind.Insert, OldName: null, NewName: next),
    (null, null) or (not null, not null) when prev == next => null,
    (not null, null) => new NameEdit(EditKind.Delete, OldName: prev, NewName: null),
    _ => new NameEdit(EditKind.Update, OldName: prev, NewName: next)
  };
}
