/*
 * Supplies three quick-doc data rules for a completion lookup item, chained so that each rule
 * reads the key the previous one fills. The first publishes the item's preferred declared element
 * under LOOKUP_DECLARED_ELEMENTS. The second copies that collection to DECLARED_ELEMENTS. The
 * third wraps each element as a DeclaredElementInstance under DECLARED_ELEMENT_INSTANCES. For an
 * item whose preferred element is E, the keys yield [E], [E] and [instance of E]; an item without
 * one yields empty lists throughout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.DataContext;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure.AspectLookupItems.BaseInfrastructure;
using JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure.AspectLookupItems.Info;
using JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure.LookupItems;
using JetBrains.MelbeTra.Feature.Services.QuickDoc;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.DataContext;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.QuickDoc.Lookup
{
  [SolutionComponent]
public class QuickDocCompletionAdditionalRuleProvider
{
        public IEnumerable<IDataRule> GetDataRules([NotNull] ILookupItem lookupItem)
        {
            // Passing the lookup item selects the overload that returns a closure over it. The
            // bare method group on the next rule binds to the IDataContext overload instead.
            yield return new QuickDocLookupDataRule<ICollection<IDeclaredElement>>($"DeclaredElementsFromLookupItem",
                QuickDocLookupDataConstants.LOOKUP_DECLARED_ELEMENTS, DeclaredElementsFromLookupItem(lookupItem));
            yield return new QuickDocLookupDataRule<ICollection<IDeclaredElement>>($"DeclaredElementsFromLookupItem",
                PsiDataConstants.DECLARED_ELEMENTS, DeclaredElementsFromLookupItem);
            yield return new QuickDocLookupDataRule<ICollection<DeclaredElementInstance>>(
                $"DeclaredElementInstancesFromLookupDeclaredElements", QuickDocDataConstants.DECLARED_ELEMENT_INSTANCES,
                DeclaredElementInstancesFromLookupDeclaredElements);
        }

        private static ICollection<IDeclaredElement> DeclaredElementsFromLookupItem(IDataContext context)
        {
            return context.GetData(QuickDocLookupDataConstants.LOOKUP_DECLARED_ELEMENTS);
        }

        private static IList<DeclaredElementInstance> DeclaredElementInstancesFromLookupDeclaredElements(
            IDataContext context)
        {
            // A missing DECLARED_ELEMENTS collection gives the shared empty list, not null.
            return context.GetData(PsiDataConstants.DECLARED_ELEMENTS)
                ?.Select(element => new DeclaredElementInstance(element))
                .ToList() ?? EmptyList<DeclaredElementInstance>.InstanceList;
        }
        
        private static Func<IDataContext, ICollection<IDeclaredElement>> DeclaredElementsFromLookupItem([NotNull] ILookupItem lookupItem)
        {
            // The context argument is ignored. The result depends only on the captured lookup item
            // and is recomputed on each evaluation.
            return _ =>
            {
                // The aspect form is tested first. An item matching neither pattern, or an aspect
                // item without a preferred element, yields no element.
                var declaredElement = lookupItem switch
                {
                    IAspectLookupItem<DeclaredElementInfo> aspectItem => aspectItem.Info.PreferredDeclaredElement?.Element,
                    IDeclaredElementLookupItem declaredElementItem => declaredElementItem.PreferredDeclaredElement.Element,
                    _ => null
                };
                if (declaredElement != null)  
                    return new List<IDeclaredElement> {declaredElement};

                return EmptyList<IDeclaredElement>.InstanceList;
            };
        }
    }
}
