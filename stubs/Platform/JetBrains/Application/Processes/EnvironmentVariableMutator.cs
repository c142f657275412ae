// Stand-in for the vendor platform's EnvironmentVariableMutator: changes to the environment
// variables of a process to start; setting a variable to null removes it.
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.Application.Processes
{
  public sealed class EnvironmentVariableMutator
  {
    private readonly IReadOnlyList<KeyValuePair<string, string>> myChanges;

    private EnvironmentVariableMutator(IEnumerable<KeyValuePair<string, string>> changes) { myChanges = changes.ToList(); }

    public static EnvironmentVariableMutator Set(string name, string value) =>
      new EnvironmentVariableMutator(new[] { new KeyValuePair<string, string>(name, value) });

    /// <summary>The changes of each mutator, in their order.</summary>
    public static EnvironmentVariableMutator Sequence(params EnvironmentVariableMutator[] mutators) =>
      new EnvironmentVariableMutator(mutators.SelectMany(m => m.myChanges));

    /// <summary>Sets DOTNET_ROOT, the folder of the .NET installation that runs a process.</summary>
    public static EnvironmentVariableMutator DotnetRoot(JetBrains.Util.FileSystemPath path) => Set("DOTNET_ROOT", path.FullPath);

    public void Mutate(IDictionary<string, string> environment) => Apply(environment);

    public void Apply(IDictionary<string, string> environment)
    {
      foreach (var change in myChanges)
        if (change.Value == null) environment.Remove(change.Key);
        else environment[change.Key] = change.Value;
    }
  }
}
