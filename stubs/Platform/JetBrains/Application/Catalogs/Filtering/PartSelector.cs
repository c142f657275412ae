// Stand-in for the vendor platform's PartSelector: which parts of a catalog a container takes.
// The default takes every part whose zones are active.
using System;

namespace JetBrains.Application.Catalogs.Filtering
{
  public sealed class PartSelector
  {
    public static readonly PartSelector Default = new PartSelector(_ => true);

    private readonly Func<Type, bool> myAccepts;

    public PartSelector(Func<Type, bool> accepts)
    {
      myAccepts = accepts;
    }

    public bool Accepts(Type part) => myAccepts(part);
  }
}
