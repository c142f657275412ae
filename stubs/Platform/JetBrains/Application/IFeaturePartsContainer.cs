// Stand-in for the vendor platform's IFeaturePartsContainer: where the parts of a feature come from.
using System;
using System.Collections.Generic;

namespace JetBrains.Application
{
  public interface IFeaturePartsContainer
  {
    /// <summary>The parts of the type that the predicate accepts.</summary>
    IEnumerable<T> GetFeatureParts<T>(Func<T, bool> predicate) where T : class;
  }
}
