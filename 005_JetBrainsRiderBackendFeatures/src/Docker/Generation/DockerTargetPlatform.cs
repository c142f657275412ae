/*
 * Defines the Docker target choices Disabled, Linux and Windows as named singletons built on
 * ConvertableEnumPattern. Each is registered through GetOrCreate, so Get can enumerate the
 * registered values. Only Disabled carries a resource type and key, so its Presentation is
 * localized text while Linux and Windows present their Name.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Docker.Generation
{
  public class DockerTargetPlatform : ConvertableEnumPattern<DockerTargetPlatform>
  {
    [CanBeNull]
    private readonly Type myResourceType;
    [CanBeNull]
    private readonly string myResourceName;

    [NotNull]
    public string Name => this.ToString();

    [NotNull]
    public string Presentation
    {
      get
      {
        // With no resource type the plain name is shown; the resource name is used only when the
        // second constructor supplied a type.
        var t = myResourceType;
        if (t == null)
          return Name;
        return JetResourceManager.GetString(t, myResourceName);
      }
    }

    protected DockerTargetPlatform([NotNull] string name)
      : base(name)
    {
      myResourceType = null;
      myResourceName = null;
    }

    protected DockerTargetPlatform([NotNull] string name, [NotNull] Type resourceType, [NotNull] string resourceName)
      : base(name)
    {
      myResourceType = resourceType;
      myResourceName = resourceName;
    }

    public static IEnumerable<DockerTargetPlatform> Get() => Constants.Values;

    public static readonly DockerTargetPlatform Disabled = GetOrCreate("Disabled", _ => new DockerTargetPlatform("Disabled", typeof(Strings), "DockerSupport_Disabled_Text"));
    public static readonly DockerTargetPlatform Linux = GetOrCreate("Linux", _ => new DockerTargetPlatform("Linux"));
    public static readonly DockerTargetPlatform Windows = GetOrCreate("Windows", _ => new DockerTargetPlatform("Windows"));
  }
}
