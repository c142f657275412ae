/*
 * Shell component that, during startup serializer registration, hands the serializer registry to
 * IdeRoot so that it registers serializers for the types it declares.
 */
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.Rd;
using JetBrains.Rider.Model;
using JetBrains.Platform.RdFramework.Impl;

namespace JetBrains.Rider.Backend.Features.Components;

[ShellComponent(Instantiation.ReadNestedOf_ShellLocks)]
public class IdeRootSerializersRegistrar : IRdStartUpSerializerRegistrar
{
  public void Register(ISerializers serializers)
  {
    IdeRoot.RegisterDeclaredTypesSerializers(serializers);
  }
}
