/*
 * Immutable pair of an id and a name for a source or project, with an explicit two-field
 * Deconstruct.
 */
using System.Diagnostics.CodeAnalysis;

namespace JetBrains.Rider.PMC.Plugin.DefaultItemSelection;

public record SelectableItem(string Id, string Name)
{
    [SuppressMessage("MelbeTra", "UnusedMember.Global")] public void Deconstruct(out string Id, out string Name)
    {
        Id = this.Id;
        Name = this.Name;
    }
}
