/*
 * Picks and runs the creator that can build a requested trait for a metadata method. All creators
 * are injected as session components. The factory tries an exact match on trait type first, and if
 * there is none it falls back to the first creator whose trait type is assignable to the request
 * and that accepts the method.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.Autofac;

namespace Mono.Debugging.Win32.MethodSemantics.Traits
{
    [DebuggerSessionComponent(typeof(CorDebuggerType))]
    public class CorMethodTraitFactory
    {
        private readonly ICorMethodTraitCreator[] myTraitCreators;

        private readonly Dictionary<System.Type, ICorMethodTraitCreator> myTraitCreatorsByType;

        public CorMethodTraitFactory([NotNull] IEnumerable<ICorMethodTraitCreator> traitCreators)
        {
            myTraitCreators = traitCreators.ToArray();
            // ToDictionary throws on duplicate keys, so each registered creator must produce a
            // distinct trait type.
            myTraitCreatorsByType = traitCreators.ToDictionary(x => x.TraitType);
        }

        public bool TryGetTrait<TTrait>(
            [NotNull] IMetadataMethod method, out TTrait trait)
            where TTrait : CorMethodTrait
        {
            // On an exact type match only that creator is asked. If it returns null the result is
            // false, and the assignable fallback below is not tried.
            if (myTraitCreatorsByType.TryGetValue(typeof(TTrait), out var traitCreator))
            {
                trait = traitCreator.TryCreate(method) as TTrait;
                return trait != null;
            }

            // This handles requests for base trait types such as KickoffTraitBase: each creator
            // whose trait derives from TTrait is tried in order, and the first non-null trait
            // wins.
            foreach (var creator in myTraitCreators)
            {
                if (typeof(TTrait).IsAssignableFrom(creator.TraitType))
                {
                    if (creator.TryCreate(method) is TTrait result)
                    {
                        trait = result;
                        return true;
                    }
                }
            }

            trait = null;
            return false;
        }
    }
}
