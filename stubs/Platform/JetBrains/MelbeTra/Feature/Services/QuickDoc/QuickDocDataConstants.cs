// Stand-in for the vendor platform's QuickDocDataConstants: the data of a documentation request's context.
using System.Collections.Generic;
using JetBrains.Application.DataContext;
using JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure.LookupItems;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Feature.Services.QuickDoc
{
  public static class QuickDocDataConstants
  {
    public static readonly DataConstant<ICollection<DeclaredElementInstance>> DECLARED_ELEMENT_INSTANCES = new DataConstant<ICollection<DeclaredElementInstance>>("QuickDocDeclaredElementInstances");
    /// <summary>The item of the completion list that the documentation is asked for.</summary>
    public static readonly DataConstant<ILookupItem> CURRENT_LOOKUP_ITEM = new DataConstant<ILookupItem>("QuickDocCurrentLookupItem");
  }
}
