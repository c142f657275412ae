/*
 * Builds string tags for types and methods from their generic definitions, so every instantiation
 * of a type or method shares one tag.
 */
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.Client
{
    public static class TagUtil
    {
        /// <summary>
        /// Types get a Type# prefix followed by the full name of the generic definition.
        /// </summary>
        public static string GetTag(this IMetadataTypeLite type) => TagFromTypeFqn(type.GetGenericTypeDefinition().FullName);

        public static string TagFromTypeFqn(string typeFqn) => $"Type#{typeFqn}";

        public static string GetTag(this IMetadataMethodLite method)
        {
            // Both the method and its owner type are reduced to definitions, so Foo<int> on
            // List<string> yields the same Frame# tag as any other instantiation.
            var genericDefinition = method.GetGenericDefinition();
            var definitionOwnerType = genericDefinition.OwnerType.GetGenericTypeDefinition();

            return $"Frame#{definitionOwnerType.FullName}.{genericDefinition.Name}";
        }
    }
}
