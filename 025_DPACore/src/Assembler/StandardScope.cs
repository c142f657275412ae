using BeatyBit.Armature.Core;
using JetBrains.Lifetimes;

// MelbeTra disable once CheckNamespace
namespace DPA.Core.Assembler
{
  /// <summary>
  /// A container scope: its own builder, which asks the parent scopes' builders for what it has not
  /// registered itself, and the scope's lifetime, registered so its components can take it.
  /// </summary>
  public class StandardScope
  {
    public StandardScope(Lifetime lifetime, params Builder[] parentBuilders)
    {
      Lifetime = lifetime;
      Builder = new Builder(parentBuilders);
      Builder.Treat<Lifetime>().AsInstance(lifetime);
    }

    public Lifetime Lifetime { get; }

    public Builder Builder { get; }
  }
}
