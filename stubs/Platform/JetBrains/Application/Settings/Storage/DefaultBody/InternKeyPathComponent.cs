// Stand-in for the vendor platform's InternKeyPathComponent: interns the names of settings key paths
// (the storages of this host keep entries by their objects, so there is nothing to intern).
using JetBrains.Application.Parts;

namespace JetBrains.Application.Settings.Storage.DefaultBody
{
  [ShellComponent]
  public class InternKeyPathComponent
  {
  }
}
