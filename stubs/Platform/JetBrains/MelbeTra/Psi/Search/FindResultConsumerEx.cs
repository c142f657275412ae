// Stand-in for the vendor platform's helpers of search consumers.
using System;
using System.Collections.Generic;
using JetBrains.MelbeTra.Psi.Resolve;

namespace JetBrains.MelbeTra.Psi.Search
{
  public static class FindResultConsumerEx
  {
    /// <summary>Adds the elements that a search finds to the collection.</summary>
    public static IFindResultConsumer<IDeclaredElement> ConsumeDeclaredElements(this ICollection<IDeclaredElement> elements) =>
      new Consumer(elements.Add);

    /// <summary>Hands on the found elements of the domain's modules only.</summary>
    public static IFindResultConsumer<IDeclaredElement> CreateFilteringResultConsumer(this ISearchDomain domain, IFindResultConsumer<IDeclaredElement> consumer) =>
      new Consumer(element => { if (domain.IsSolutionWide || element is IClrDeclaredElement clr && domain.Contains(clr.Module)) consumer.Consume(element); });

    /// <summary>Adds the references that a search finds to the collection.</summary>
    public static IFindResultConsumer<IReference> ConsumeReferences(this ICollection<IReference> references) => new ReferenceConsumer(references);

    private sealed class ReferenceConsumer : IFindResultConsumer<IReference>
    {
      private readonly ICollection<IReference> myReferences;
      public ReferenceConsumer(ICollection<IReference> references) => myReferences = references;
      public void Consume(IReference result) => myReferences.Add(result);
    }

    private sealed class Consumer : IFindResultConsumer<IDeclaredElement>
    {
      private readonly Action<IDeclaredElement> myAction;
      public Consumer(Action<IDeclaredElement> action) => myAction = action;
      public void Consume(IDeclaredElement result) => myAction(result);
    }
  }
}
