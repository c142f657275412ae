/*
 * Turns Identity options into extra aspnet-codegenerator flags after the base arguments. Every
 * option defaults to off or null, so a bare subclass adds no flags. Each flag is appended only
 * when its property is set.
 */
using System.Collections.Generic;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Intentions.Extensibility;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Scaffolding.AspNetCodeGenerator.Command.Identity
{
  public class GenerateIdentityBase : GenerateItemCommandBase
  {
    /// <summary>
    /// Identity scaffolding has no item name or target folder, so both are passed as null.
    /// </summary>
    protected GenerateIdentityBase(IProject project) : base(project, null, null)
    {
    }

    public override GeneratorKind Kind => GeneratorKind.Identity;

    public virtual string DataContextClass => null;
    public virtual string[] Files => null;
    public virtual string[] ListFiles => null;
    public virtual string UserClass => null;
    public virtual bool UseSqlite => false;
    public virtual bool Force => false;
    public virtual bool UseDefaultUI => false;
    public virtual string Layout => null;
    public virtual bool GenerateLayout => false;
    public virtual int BootstrapVersion => 4;

    public override List<string> Arguments =>
      new List<string>().Also(args =>
      {
        // Base arguments come first, and Identity flags are appended after them.
        args.AddItems(base.Arguments.ToArray());
        if (DataContextClass != null) args.AddItems("--dbContext", DataContextClass);
        // Files are joined with semicolons and wrapped in one pair of quotes; for example,
        // ["A","B"] becomes "A;B" in quotes.
        if (!Files.IsNullOrEmpty()) args.AddItems("--files", '"' + StringUtil.Join(Files, ";")+'"');
        if (!UserClass.IsNullOrEmpty()) args.AddItems("--userClass", UserClass);
        if (UseSqlite) args.Add("--useSqLite");
        if (Force) args.Add("--force");
        if (UseDefaultUI) args.Add("--useDefaultUI");
        // With a layout of "" the output is --generateLayout without --layout. With "  " neither
        // flag is emitted, because GenerateLayout checks only for empty.
        if (!Layout.IsNullOrWhitespace()) args.AddItems("--layout", Layout);
        if (GenerateLayout) args.Add("--generateLayout");
        // 4 is the default and is left implicit; for example, 5 adds "--bootstrapVersion 5".
        if (BootstrapVersion != 4)
          args.AddItems("--bootstrapVersion", BootstrapVersion.ToString());
      });
  }
}
