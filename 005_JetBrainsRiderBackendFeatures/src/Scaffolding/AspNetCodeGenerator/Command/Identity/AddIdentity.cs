/*
 * Identity scaffolding command that copies every dialog choice into an overridden property.
 * GenerateIdentityBase then reads these properties to build the flags. Unlike the page and view
 * commands, the SQLite choice comes from the caller.
 */
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Scaffolding.AspNetCodeGenerator.Command.Identity
{
  public class AddIdentity : GenerateIdentityBase
  {
    public AddIdentity(IProject project, string layoutPage, bool overrideExistingFiles, string[] filesToOverride,
      string dataContextClass, bool useSqlite, string userClass, bool useDefaultUI, int bootstrapVersionMajor) : base(project)
    {
      // An empty or null layout asks for a generated layout. Layout itself is stored unchanged,
      // and the base only emits it when it is not whitespace.
      GenerateLayout = layoutPage.IsNullOrEmpty();
      Layout = layoutPage;
      Force = overrideExistingFiles;
      Files = filesToOverride;
      DataContextClass = dataContextClass;
      UseSqlite = useSqlite;
      UserClass = userClass;
      UseDefaultUI = useDefaultUI;
      BootstrapVersion = bootstrapVersionMajor;
    }

    public override bool GenerateLayout { get; }
    public override string Layout { get; }
    public override string[] Files { get; }
    public override string DataContextClass { get; }
    public override bool UseSqlite { get; }
    public override string UserClass { get; }
    public override bool UseDefaultUI { get; }
    public override bool Force { get; }
    public override int BootstrapVersion { get; }
  }
}
