/*
 * Writes one IDEA run configuration named Rider for the current profile into a generated .idea
 * folder under the product home. It launches the profile's runRider script with self-debug
 * environment flags set. The XML template depends on the OS running this step: on Windows a .NET
 * executable configuration runs the script directly, and elsewhere a native executable
 * configuration runs /bin/bash with the script as its argument. Nothing is written unless this
 * class's subplatform is built from sources.
 */
using System.IO;
using JetBrains.Application.BuildScript;
using JetBrains.Application.BuildScript.PreCompile;
using JetBrains.Application.BuildScript.Solution;
using JetBrains.Build;
using JetBrains.Util;
using JetBrains.Util.Special;
using JetBrains.Util.Storage;
using JetBrains.Annotations;

namespace JetBrains.Rider.Backend.BuildScript
{
  public class EmitRiderForRiderRunConfiguration
  {
    [BuildStep]
    public static LocalPrepareWorkingCopy EmitIdeaRiderConfigsForProfile([NotNull] ProductHomeDirArtifact homedir,
                                                                         [NotNull] AllAssembliesOnEverything allass,
                                                                         [NotNull] ProfileNameArtifact profile,
                                                                         [NotNull] ILogger logger)
    {
      // Unlike EmitIdeaRunConfigurations, this step has no exception for the default profile, so
      // it emits a file for that profile too.
      if (!(allass.FindSubplatformByClass<EmitRiderForRiderRunConfiguration>() is SubplatformOnSources))
      {
        return LocalPrepareWorkingCopy.Item;
      }

      // For profile Foo the path, relative to the product home, is
      // .idea/.idea.Foo.Generated/.idea/runConfigurations/Rider.xml.
      var bytes = ImmutableFileItem.CreateFromStream(RelativePath.Parse(".idea/.idea." + profile.ProfileName + ".Generated/.idea/runConfigurations/Rider.xml"), stream => {
        // Disposing the writer flushes the text into the callback's stream. StreamWriter without
        // an explicit encoding writes UTF-8 without a byte order mark.
        using (var writer = new StreamWriter(stream))
        {
          // The OS is checked when the file is produced, not when the configuration runs, so a
          // working copy prepared on one OS gets that OS's variant.
          if (PlatformUtil.IsRunningUnderWindows)
          {
            // Both variants set RUNNING_FROM_RIDER and MELBETRA_HOST_DEBUG_SELF to 1, run from
            // $PROJECT_DIR$/Rider, inherit the parent environment and build the solution before
            // launch. Only this one adds IDEA_RUNNERW.
            writer.WriteLine(
              "<component name=\"ProjectRunConfigurationManager\">\r\n" +
              "  <configuration default=\"false\" name=\"Rider\" type=\"RunExe\" factoryName=\".NET Executable\">\r\n" +
              "    <envs>\r\n" +
              "      <env name=\"IDEA_RUNNERW\" value=\"$PROJECT_DIR$/ultimate/community/bin/win/runnerw.exe\" />\r\n" +
              "      <env name=\"RUNNING_FROM_RIDER\" value=\"1\" />\r\n" +
              "      <env name=\"MELBETRA_HOST_DEBUG_SELF\" value=\"1\" />\r\n" +
              "    </envs>\n" +
              "    <option name=\"EXE_PATH\" value=\"$PROJECT_DIR$/Rider/runRider." + profile.ProfileName + ".Generated.cmd\" />\n" +
              "    <option name=\"PROGRAM_PARAMETERS\" value=\"\" />\r\n" +
              "    <option name=\"WORKING_DIRECTORY\" value=\"$PROJECT_DIR$/Rider\" />\r\n" +
              "    <option name=\"PASS_PARENT_ENVS\" value=\"1\" />\r\n" +
              "    <option name=\"USE_EXTERNAL_CONSOLE\" value=\"0\" />\r\n" +
              "    <option name=\"USE_MONO\" value=\"0\" />\r\n" +
              "    <option name=\"RUNTIME_ARGUMENTS\" value=\"\" />\r\n" +
              "    <method v=\"2\">\r\n" +
              "      <option name=\"Build Solution\" enabled=\"true\" />\r\n" +
              "    </method>\r\n" +
              "  </configuration>\r\n" +
              "</component>");
          }
          else
          {
            // Here bash is the executable, so the script path moves from EXE_PATH to
            // PROGRAM_PARAMETERS.
            writer.WriteLine(
              "<component name=\"ProjectRunConfigurationManager\">\r\n" +
              "  <configuration default=\"false\" name=\"Rider\" type=\"RunNativeExe\" factoryName=\"Native Executable\">\r\n" +
              "    <envs>\r\n" +
              "      <env name=\"RUNNING_FROM_RIDER\" value=\"1\" />\r\n" +
              "      <env name=\"MELBETRA_HOST_DEBUG_SELF\" value=\"1\" />\r\n" +
              "    </envs>\r\n" +
              "    <option name=\"EXE_PATH\" value=\"/bin/bash\" />\n" +
              "    <option name=\"PROGRAM_PARAMETERS\" value=\"$PROJECT_DIR$/Rider/runRider." + profile.ProfileName + ".Generated.cmd\" />\n" +
              "    <option name=\"WORKING_DIRECTORY\" value=\"$PROJECT_DIR$/Rider\" />\r\n" +
              "    <option name=\"PASS_PARENT_ENVS\" value=\"1\" />\r\n" +
              "    <option name=\"USE_EXTERNAL_CONSOLE\" value=\"0\" />\r\n" +
              "    <method v=\"2\">\r\n" +
              "      <option name=\"Build Solution\" enabled=\"true\" />\r\n" +
              "    </method>\r\n" +
              "  </configuration>\r\n" +
              "</component>");
          }
        }
      });
      bytes.WriteToDirectoryIfDirtyWithMoveAside(homedir.ProductHomeDir);
      return LocalPrepareWorkingCopy.Item;
    }

  }
}
