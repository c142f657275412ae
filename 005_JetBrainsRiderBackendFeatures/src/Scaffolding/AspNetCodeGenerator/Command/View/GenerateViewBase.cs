/*
 * Builds MVC view arguments after the base item command's arguments. Properties default to off or
 * null, and subclasses override the ones they use. Its flags match the Razor page builder, except
 * that the namespace goes out as --controllerNamespace and no page model or Bootstrap flags are
 * emitted. The namespace comes from the target folder under a read lock.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.Util;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Scaffolding.AspNetCodeGenerator.Command.View
{
  public class GenerateViewBase : GenerateItemCommandBase
  {
    /// <summary>
    /// Protected, so only view subclasses construct it.
    /// </summary>
    protected GenerateViewBase(IProject project, string name, IProjectFolder location) : base(project, name, location)
    {
    }

    public override GeneratorKind Kind => GeneratorKind.View;
    
    public virtual string Template => null;
    public virtual string ModelClass => null;
    public virtual string DataContextClass => null;
    public virtual bool ReferenceScriptLibraries => false;
    public virtual string Layout => null;
    public virtual bool UseDefaultLayout => false;
    public virtual bool Force => false;
    public virtual IProjectFolder RelativeFolderPath => Location;

    [CanBeNull]
    public virtual string NamespaceName
    {
      get
      {
        var cSharpLanguage = CSharpLanguage.Instance;
        // Without a C# language instance, the project default namespace is used instead of
        // deriving one from the folder.
        if (cSharpLanguage == null) return Project.GetDefaultNamespace();
        using (ReadLockCookie.Create())
          return NamespaceFolderUtil.CalculateExpectedNamespace(Location, cSharpLanguage, false);
      }
    }

    public virtual bool PartialView => false;
    public virtual bool UseSqlite => false;

    public override List<string> Arguments =>
      new List<string>().Also(args =>
      {
        args.AddItems(base.Arguments.ToArray());

        // The folder path is quoted and uses current platform separators, so paths with spaces
        // survive as one argument.
        args.AddItems(
          "--relativeFolderPath", "\"" + RelativeFolderPath.Location.ToNativeFileSystemPath().PathWithCurrentPlatformSeparators() + "\"");

        // Name and template are positional and must follow the folder path in this order. Empty
        // values are skipped.
        if (!Name.IsNullOrEmpty())
          args.AddItems(Name);
        if (!Template.IsNullOrEmpty())
          args.AddItems(Template);
        if (!ModelClass.IsNullOrEmpty())
          args.AddItems("--model", ModelClass);
        if (!DataContextClass.IsNullOrEmpty())
          args.AddItems("--dataContext", DataContextClass);
        if (ReferenceScriptLibraries)
          args.Add("--referenceScriptLibraries");

        // Null means no explicit layout; subclasses set it only when the default layout is off.
        if (Layout != null)
          args.AddItems("--layout", Layout);
        if (UseDefaultLayout)
          args.Add("--useDefaultLayout");

        if (Force)
          args.Add("--force");

        if (PartialView)
          args.Add("--partialView");

        // The namespace is sent as --controllerNamespace and only when non-empty. The getter is
        // evaluated twice, taking the read lock each time.
        if (!NamespaceName.IsNullOrEmpty())
          args.AddItems("--controllerNamespace", NamespaceName);

        if (UseSqlite)
          args.Add("--useSqlite");
      });
  }
}
