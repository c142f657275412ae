/*
 * One filter pattern and whether it is active; FilterEntriesSerializer stores lists of these.
 */
namespace JetBrains.dotCover.Model.Interface.Filtering;

public record FilterEntry(string Value, bool Enabled);
