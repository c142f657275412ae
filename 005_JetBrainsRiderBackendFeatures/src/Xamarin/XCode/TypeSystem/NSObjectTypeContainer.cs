/*
 * Keeps a two-way index between CLI type names and ObjC type names of NSObject types, and each
 * registration adds one entry to both maps. Register records a type element found in code and
 * caches it, while GetOrCreateByNSType invents a CLI name in the project's default namespace for
 * ObjC types known only from Xcode. Because one name can map to several types, both lookups prefer
 * the entry whose short names agree and warn about the ambiguity. GetTypeElement resolves through
 * NSObjectResolver on first use and stores the result on the type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Util;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Rider.Backend.Features.Xamarin.XCode.TypeSystem
{
  /// <summary>
  /// Internal for quick checks.
  /// For every user-defined types <see cref="GetOrCreateByNSType"/>.
  /// For standard types <see cref="NSObjectResolver"/>.
  /// </summary>
  public sealed class NSObjectTypeContainer
  {
    [NotNull] private readonly IProject myProject;
    [NotNull] private readonly TargetFrameworkId myTargetFramework;
    [NotNull] private readonly XCodeOutput myOutput;

    // CliType can be a hit to many NSType (identical types in different frameworks) or vice verse
    private readonly OneToListMap<CliTypeName, NSObjectType> myCliMapping = new OneToListMap<CliTypeName, NSObjectType>();
    /// <summary>
    /// Mirror of myCliMapping keyed by ObjC name; RegisterInternal adds to both maps together so
    /// they stay in step.
    /// </summary>
    private readonly OneToListMap<NSTypeName, NSObjectType> myNSMapping = new OneToListMap<NSTypeName, NSObjectType>();

    public NSObjectTypeContainer([NotNull] IProject project, [NotNull] TargetFrameworkId targetFramework, [NotNull] XCodeOutput output)
    {
      myProject = project;
      myTargetFramework = targetFramework;
      myOutput = output;
    }

    /// <summary>
    /// No existing entry is checked before adding.
    /// </summary>
    public NSObjectType Register([NotNull] ITypeElement typeElement, NSTypeName nsTypeName, bool isModel)
    {
      var cliName = new CliTypeName(typeElement);
      var userType = RegisterInternal(cliName, nsTypeName, isModel);
      userType.CachedTypeElement = typeElement;

      return userType;
    }

    private NSObjectTypeImpl RegisterInternal(CliTypeName cliTypeName, NSTypeName nsTypeName, bool isModel)
    {
      var userType = new NSObjectTypeImpl(cliTypeName, nsTypeName, isModel);
      myCliMapping.Add(userType.CliType, userType);
      myNSMapping.Add(userType.NSType, userType);

      return userType;
    }

    [NotNull]
    public IEnumerable<NSObjectType> Types => myCliMapping.Values;

    [CanBeNull]
    public NSObjectType GetByTypeElement(ITypeElement typeElement)
    {
      var cliName = new CliTypeName(typeElement);
      return GetByCliType(cliName);
    }

    [CanBeNull]
    public NSObjectType GetByCliType(CliTypeName cliTypeName)
    {
      var types = myCliMapping[cliTypeName].ToList();
      if (types.IsEmpty())
        return null;
      if (types.IsSingle())
        return types.Single();

      // With several candidates, the one whose ObjC name equals the CLI short name wins, otherwise
      // the first in the list. For example, CLI Foo.Button mapped to ObjC Button and MyButton
      // picks Button. Both warnings are written on every ambiguous lookup.
      var type = types.FirstOrDefault(x => x.NSType.Name == cliTypeName.ShortName) ?? types.First();

      myOutput.Warning(Strings.ThereAreManyObjcTypesForTheCliType__Text.Format(
        cliTypeName.ShortName.NON_LOCALIZABLE(),
        type.NSType.ToString().NON_LOCALIZABLE()));
      myOutput.Warning(Strings.AllRegisteredObjcTypes__Text.Format(types.Select(x => x.NSType).AggregateString("; ").NON_LOCALIZABLE()));

      return type;
    }

    [CanBeNull]
    public NSObjectType GetByNSType(NSTypeName nsTypeName)
    {
      var types = myNSMapping[nsTypeName].ToList();
      if (types.IsEmpty())
        return null;
      if (types.IsSingle())
        return types.Single();

      // The same tie-break from the other side: a CLI type whose short name equals the ObjC name
      // is preferred.
      var type = types.FirstOrDefault(x => x.CliType.ShortName == nsTypeName.Name) ?? types.First();

      myOutput.Warning(Strings.ThereAreManyCliTypesForTheObjcType__Text.Format(
        nsTypeName.ToString().NON_LOCALIZABLE(),
        type.CliType.ToString().NON_LOCALIZABLE()));
      myOutput.Warning(Strings.AllRegisteredCliTypes__Text.Format(
        types.Select(x => x.CliType).AggregateString("; ").NON_LOCALIZABLE()));

      return type;
    }

    [NotNull]
    public NSObjectType GetOrCreateByNSType(NSTypeName nsTypeName)
    {
      var userType = GetByNSType(nsTypeName);
      if (userType != null)
        return userType;

      // New CLI names live in the project's default namespace and use the capitalized ObjC name;
      // the type is registered as not a model.
      var defNs = myProject.GetDefaultNamespace();
      var cliTypeName = new CliTypeName(defNs, nsTypeName.ToCliName());

      return RegisterInternal(cliTypeName, nsTypeName, isModel: false);
    }

    /// <summary>
    /// Note that only the last version of types can be resolved for the moment,
    /// which means that it might be incompatible with the target SDK version
    /// (which is normal practice according to supported versions of Xamarin.iOS).
    /// </summary>
    [CanBeNull]
    public ITypeElement GetTypeElement([NotNull] NSObjectType nsObjectType)
    {
      // Only this container creates NSObjectTypeImpl, so any other NSObjectType makes this cast
      // throw.
      var userType = (NSObjectTypeImpl) nsObjectType;

      var cached = userType.CachedTypeElement;
      if (cached != null)
        return cached;

      // A null result is stored as well, but null also means "not cached", so an unresolved type
      // is looked up again on the next call.
      var resolved = NSObjectResolver.FindTypeElement(myProject, myTargetFramework, nsObjectType.CliType);
      userType.CachedTypeElement = resolved;
      return resolved;
    }

    /// <summary>
    /// Adds the cached type element to the public type; Register fills it at registration,
    /// GetTypeElement on first lookup.
    /// </summary>
    private sealed class NSObjectTypeImpl : NSObjectType
    {
      [CanBeNull] public ITypeElement CachedTypeElement { get; set; }

      public NSObjectTypeImpl(CliTypeName cliType, NSTypeName nsType, bool isModel)
        : base(cliType, nsType, isModel)
      {
      }
    }
  }
}
