/*
 * Builds Razor page arguments on top of the base item command. Defaults are off or null, and
 * subclasses override the properties they need. Arguments appends the target folder, then the
 * optional positional name and template, then flags for each set property. The namespace is
 * computed from the target folder under a read lock.
 */
using System.Collections.Generic;
using JetBrains.Rider.Backend.Features.Scaffolding.AspNetCodeGenerator.Command.View;
using JetBrains.Annotations;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.Util;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Scaffolding.AspNetCodeGenerator.Command.RazorPage
{
  public class GenerateRazorPageBase : GenerateItemCommandBase
  {
    public GenerateRazorPageBase(IProject project, string name, IProjectFolder location, int bootstrapVersion) : base(project, name, location)
    {
      BootstrapVersion = bootstrapVersion;
    }

    public override GeneratorKind Kind => GeneratorKind.RazorPage;

    public virtual string Template => null;
    public virtual string ModelClass => null;
    public virtual string DataContextClass => null;
    public virtual bool ReferenceScriptLibraries => false;
    public virtual string Layout => null;
    public virtual bool UseDefaultLayout => false;
    public virtual bool Force => false;
    /// <summary>
    /// Defaults to the item's target location; the quoted native path of this folder is sent as
    /// --relativeFolderPath.
    /// </summary>
    public virtual IProjectFolder RelativeFolderPath => Location;
    public int BootstrapVersion { get; }

    /// <summary>
    /// Derives the expected namespace from the target folder under a read lock. It falls back to
    /// the project's default namespace when no C# language instance exists.
    /// </summary>
    [CanBeNull]
    public virtual string NamespaceName
    {
      get
      {
        var cSharpLanguage = CSharpLanguage.Instance;
        if (cSharpLanguage == null) return Project.GetDefaultNamespace();
        using (ReadLockCookie.Create())
          return NamespaceFolderUtil.CalculateExpectedNamespace(Location, cSharpLanguage, false);
      }
    }

    public virtual bool PartialView => false;
    public virtual bool NoPageModel => false;
    public virtual bool UseSqlite => false;

    public override List<string> Arguments =>
      new List<string>().Also(args =>
      {
        // Base arguments must come first; the page-specific options follow.
        args.AddItems(base.Arguments.ToArray());

        args.AddItems(
          "--relativeFolderPath", "\"" + RelativeFolderPath.Location.ToNativeFileSystemPath().PathWithCurrentPlatformSeparators() + "\"");

        // Name and template are positional, so their order here matters. A null or empty value is
        // skipped rather than sent as a placeholder.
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

        // Checks only for null, not empty, so an empty layout would still be passed.
        if (Layout != null)
          args.AddItems("--layout", Layout);
        if (UseDefaultLayout)
          args.Add("--useDefaultLayout");

        if (Force)
          args.Add("--force");

        if (PartialView)
          args.Add("--partialView");

        if (NoPageModel)
          args.Add("--noPageModel");

        // The getter runs twice here, taking the read lock each time.
        if (!NamespaceName.IsNullOrEmpty())
          args.AddItems("--namespaceName", NamespaceName);

        if (UseSqlite)
          args.Add("--useSqlite");
        // Left out for the default 4; other values are sent as text, for example
        // "--bootstrapVersion 5".
        if (BootstrapVersion != 4)
          args.AddItems("--bootstrapVersion", BootstrapVersion.ToString());
      });
  }
}
