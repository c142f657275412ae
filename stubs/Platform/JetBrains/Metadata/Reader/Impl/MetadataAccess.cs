// Stand-in for the vendor platform's raw metadata access over an assembly read with
// System.Reflection.Metadata. The assembly belongs to its loader, so disposing the access leaves
// it open.
using System.Collections.Generic;
using System.Linq;
using System.Reflection.Metadata;
using System.Reflection.Metadata.Ecma335;
using JetBrains.Metadata.Access;
using JetBrains.Metadata.Reader.API;

namespace JetBrains.Metadata.Reader.Impl
{
  internal sealed class MetadataAccess : IMetadataAccess, IMetadataProvider
  {
    private readonly MetadataAssembly myAssembly;

    public MetadataAccess(MetadataAssembly assembly) => myAssembly = assembly;

    internal MetadataAssembly Assembly => myAssembly;

    public IMetadataProvider MetadataProvider => this;

    public IMetadataAccess GetFromAssemblyLocation(AssemblyLocation location) =>
      myAssembly.Loader.TryLoadFrom(location)?.MetadataAccess;

    public MetadataAssemblyInfo GetAssemblyInfo() => new(new MetadataToken((uint)MetadataTokens.GetToken(EntityHandle.AssemblyDefinition)));

    public IReadOnlyList<MetadataTypeName> GetCustomAttributesTypeNames(MetadataToken ownerToken) =>
      GetCustomAttributes(ownerToken).Select(GetCustomAttributeTypeName).ToList();

    public void Dispose()
    {
    }

    private MetadataReader Reader => myAssembly.Reader;

    public IEnumerable<MetadataToken> GetProperties(MetadataToken typeToken) =>
      Reader.GetTypeDefinition((TypeDefinitionHandle)MetadataTokens.EntityHandle((int)typeToken.Value))
        .GetProperties().Select(h => new MetadataToken((uint)MetadataTokens.GetToken(h))).ToList();

    public IEnumerable<MetadataToken> GetCustomAttributes(MetadataToken ownerToken) =>
      Reader.GetCustomAttributes(MetadataTokens.EntityHandle((int)ownerToken.Value))
        .Select(h => new MetadataToken((uint)MetadataTokens.GetToken(h))).ToList();

    public MethodProperties GetMethodProperties(MetadataToken methodToken) =>
      new(new MetadataToken((uint)MetadataTokens.GetToken(Reader.GetMethodDefinition((MethodDefinitionHandle)MetadataTokens.EntityHandle((int)methodToken.Value)).GetDeclaringType())));

    public MetadataToken GetEnclosingType(MetadataToken typeToken)
    {
      var declaring = Reader.GetTypeDefinition((TypeDefinitionHandle)MetadataTokens.EntityHandle((int)typeToken.Value)).GetDeclaringType();
      return declaring.IsNil ? new MetadataToken(0x02000000) : new MetadataToken((uint)MetadataTokens.GetToken(declaring));
    }

    public MetadataTypeName GetCustomAttributeTypeName(MetadataToken attributeToken)
    {
      var attribute = Reader.GetCustomAttribute((CustomAttributeHandle)MetadataTokens.EntityHandle((int)attributeToken.Value));
      var type = attribute.Constructor.Kind == HandleKind.MethodDefinition
        ? (EntityHandle)Reader.GetMethodDefinition((MethodDefinitionHandle)attribute.Constructor).GetDeclaringType()
        : Reader.GetMemberReference((MemberReferenceHandle)attribute.Constructor).Parent;
      return type.Kind switch
      {
        HandleKind.TypeDefinition => NameOf((TypeDefinitionHandle)type),
        HandleKind.TypeReference => NameOf((TypeReferenceHandle)type),
        _ => new MetadataTypeName(string.Empty, string.Empty)
      };
    }

    private MetadataTypeName NameOf(TypeDefinitionHandle handle)
    {
      var definition = Reader.GetTypeDefinition(handle);
      var name = Reader.GetString(definition.Name);
      var declaring = definition.GetDeclaringType();
      if (declaring.IsNil)
        return new MetadataTypeName(Reader.GetString(definition.Namespace), name);
      var outer = NameOf(declaring);
      return outer with { ShortName = outer.ShortName + "+" + name };
    }

    private MetadataTypeName NameOf(TypeReferenceHandle handle)
    {
      var reference = Reader.GetTypeReference(handle);
      var name = Reader.GetString(reference.Name);
      if (reference.ResolutionScope.Kind != HandleKind.TypeReference)
        return new MetadataTypeName(Reader.GetString(reference.Namespace), name);
      var outer = NameOf((TypeReferenceHandle)reference.ResolutionScope);
      return outer with { ShortName = outer.ShortName + "+" + name };
    }
  }
}
