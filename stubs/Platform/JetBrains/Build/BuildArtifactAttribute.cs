// Stand-in for the vendor build system's BuildArtifactAttribute: marks a type whose values the
// build steps hand to each other, and how many of them there may be.
using System;

namespace JetBrains.Build
{
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, Inherited = false)]
  public sealed class BuildArtifactAttribute : Attribute
  {
    public BuildArtifactAttribute() : this(Cardinality.Many)
    {
    }

    public BuildArtifactAttribute(Cardinality cardinality) => Cardinality = cardinality;

    public Cardinality Cardinality { get; }
  }
}
