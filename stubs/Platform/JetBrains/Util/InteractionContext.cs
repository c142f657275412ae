// Stand-in for the vendor platform's InteractionContext: the machine whose file system and
// registry a path refers to. Here both the local and the solution's context are this machine.
namespace JetBrains.Util
{
  public sealed class InteractionContext
  {
    private InteractionContext(string name) { Name = name; }

    public static readonly InteractionContext Local = new InteractionContext("Local");
    public static readonly InteractionContext SolutionContext = Local;

    public string Name { get; }
    public RegistryInteraction RegistryInteraction { get; } = new RegistryInteraction();

    public override string ToString() => Name;
  }
}
