/*
 * Builds the command line for controller scaffolding. Arguments starts with the base command's
 * arguments, then appends the controller name, its folder and one switch for each option a
 * subclass turns on. The namespace comes from the target folder under a read lock, or from the
 * project's default namespace when the C# language is not available.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.Util;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Scaffolding.AspNetCodeGenerator.Command.Controller
{
  /// <summary>
  /// Shared argument builder for controllers; subclasses override the virtual members, and the null
  /// or false defaults keep each switch out.
  /// </summary>
  public abstract class GenerateControllerBase : GenerateItemCommandBase
  {
    protected GenerateControllerBase(IProject project, string name, IProjectFolder location, int bootstrapVersion) : base(project, name, location)
    {
      // The version is stored as given. Arguments adds it only when it is not 4: for example, 5
      // adds --bootstrapVersion 5, and 4 adds nothing.
      BootstrapVersion = bootstrapVersion;
    }

    public override GeneratorKind Kind => GeneratorKind.Controller;

    public virtual string ModelClass => null;
    public virtual string DataContextClass => null;
    public virtual bool RestWithNoViews => false;
    public virtual bool ReadWriteActions => false;
    public virtual bool NoViews => false;
    public virtual bool ReferenceScriptLibraries => false;
    public virtual string Layout => null;
    public virtual bool UseDefaultLayout => false;
    public virtual bool UseSqlite => false;
    public int BootstrapVersion { get; }

    [CanBeNull]
    public virtual string NamespaceName
    {
      get
      {
        var cSharpLanguage = CSharpLanguage.Instance;
        // Without the C# language instance the folder-based namespace cannot be worked out, so the
        // project's default namespace is returned instead.
        if (cSharpLanguage == null) return Project.GetDefaultNamespace();
        // Namespace calculation reads the project model, so it runs under a read lock.
        using (ReadLockCookie.Create())
          return NamespaceFolderUtil.CalculateExpectedNamespace(Location, cSharpLanguage, false);
      }
    }

    /// <summary>
    /// The list is built anew on every read, so option changes made in between show up.
    /// NamespaceName is evaluated twice here, and it takes the read lock each time.
    /// </summary>
    public override List<string> Arguments =>
      new List<string>().Also(args =>
      {
        args.AddItems(base.Arguments.ToArray());
        args.AddItems("--controllerName", Name);
        // The path is quoted so that a folder name with spaces stays one argument, and it uses the
        // current platform's separators.
        args.AddItems("--relativeFolderPath", "\"" + Location.Location.ToNativeFileSystemPath().PathWithCurrentPlatformSeparators() + "\"");
        if (!ModelClass.IsNullOrEmpty())
          args.AddItems("--model", ModelClass);
        if (!DataContextClass.IsNullOrEmpty())
          args.AddItems("--dataContext", DataContextClass);
        if (RestWithNoViews)
          args.Add("--restWithNoViews");
        if (ReadWriteActions)
          args.Add("--readWriteActions");
        if (NoViews)
          args.Add("--noViews");
        if (ReferenceScriptLibraries)
          args.Add("--referenceScriptLibraries");
        // Unlike the string options above, Layout is checked only for null, so an empty layout
        // still adds --layout with an empty value.
        if (Layout != null)
          args.AddItems("--layout", Layout);
        if (UseDefaultLayout)
          args.Add("--useDefaultLayout");
        if (!NamespaceName.IsNullOrEmpty())
          args.AddItems("--controllerNamespace", NamespaceName);
        if (UseSqlite)
          args.Add("--useSqlite");
        // As for Razor pages, the Bootstrap version is passed only when it differs from 4.
        if (BootstrapVersion != 4)
          args.AddItems("--bootstrapVersion", BootstrapVersion.ToString());
      });
  }
}
