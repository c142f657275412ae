/*
 * Declares the data key under which the declared elements of the current completion lookup item
 * are published for quick doc.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application.DataContext;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.Rider.Backend.Features.QuickDoc.Lookup
{
  public static class QuickDocLookupDataConstants
{
    [NotNull]
    public static readonly DataConstant<ICollection<IDeclaredElement>> LOOKUP_DECLARED_ELEMENTS =
        new("LookupDeclaredElements");
}
}
