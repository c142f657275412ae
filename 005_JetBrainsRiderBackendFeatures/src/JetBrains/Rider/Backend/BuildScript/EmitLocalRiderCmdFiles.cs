/*
 * Writes two per-profile helper scripts into the product's Rider folder, but only when this
 * class's subplatform is built from sources. EmitCompileBackendCmd serializes a profile
 * description into a script that asks the build runner to extract packages to the bin dir for that
 * profile. The description comes from the supplied profiles or is synthesized from all known
 * subplatforms. EmitRunRiderCmd copies an existing runRider.cmd, points its host Bin path at the
 * profile's Bin folder, and saves it under a profile-specific name. Both scripts are named with
 * the profile and the generated-file subextension and written next to their sources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using JetBrains.Annotations;
using JetBrains.Application.BuildScript;
using JetBrains.Application.BuildScript.PreCompile;
using JetBrains.Application.BuildScript.PreCompile.Autofix;
using JetBrains.Application.BuildScript.Packaging;
using JetBrains.Application.BuildScript.Packaging.Info;
using JetBrains.Application.BuildScript.Solution;
using JetBrains.Application.BuildScript.Solution.Profiles;
using JetBrains.Application.Components;
using JetBrains.Application.Platforms;
using JetBrains.Build;
using JetBrains.Extension;
using JetBrains.MelbeTra.Psi.Web;
using JetBrains.Util;
using JetBrains.Util.DataStructures;
using JetBrains.Util.Dotnet.TargetFrameworkIds;
using JetBrains.Util.Logging;
using JetBrains.Util.Special;
using JetBrains.Util.Storage;

namespace JetBrains.Rider.Backend.BuildScript
{
    public class EmitLocalRiderCmdFiles
    {
        static readonly string FilenameCompileBackendNoExt = "CompileBackend";
        static readonly RelativePath FilenameRunRider = new RelativePath("runRider.cmd");
        static readonly RelativePath RelRider = new RelativePath("Rider");

        [BuildStep]
        // MelbeTra disable once InconsistentNaming
        public static LocalPrepareWorkingCopy EmitCompileBackendCmd([NotNull] AllAssembliesOnSources allassSrc,
                                                                    [NotNull] AllAssembliesOnPackages allassPkg,
                                                                    [NotNull] AllAssembliesOnEverything allass,
                                                                    [NotNull] ProfileNameArtifact profile,
                                                                    [NotNull] Optional<ProfilesArtifact> maybeProfiles,
                                                                    [NotNull] ILogger logger)
        {
            if (!(allass.FindSubplatformByClass<EmitLocalRiderCmdFiles>() is SubplatformOnSources))
            {
                return LocalPrepareWorkingCopy.Item;
            }

            // Looks up a user-defined description with exactly the current profile name. If
            // several share that name, the first one wins.
            UserDefinedProfileDescription desc = null;
            if (maybeProfiles.IsNotNull)
            {
                desc = maybeProfiles.NotNull.Descriptions
                                    .Where(d => d.Name == profile.ProfileName).FirstOrDefault();
            }

            // Covers the case where no profiles were supplied or none matched. Every subplatform
            // built from sources is marked Inline, and every one taken from packages is marked
            // ThirdParty.
            if (desc == null)
            {
                var prefs = new List<SubplatrformPrefixAndKind>();
                prefs.AddRange(allassSrc.Subplatforms.Select(sub =>
                                                                 new SubplatrformPrefixAndKind(
                                                                     sub.Name.RelativePath,
                                                                     SubplatformCompileKind.Inline)));
                prefs.AddRange(allassPkg.Subplatforms.Select(sub =>
                                                                 new SubplatrformPrefixAndKind(
                                                                     sub.Name.RelativePath,
                                                                     SubplatformCompileKind.ThirdParty)));
                desc = new UserDefinedProfileDescription(profile.ProfileName, prefs.ToArray());
            }

            // All whitespace is stripped from the serialized profiles so the string fits inside
            // one quoted argument in the script.
            var sNoSpaces = Regex.Replace(new ProfilesArtifact(desc).ToString(), @"\s+", "");
            var sCmd = MakeCompileBackendCmdBody(profile.ProfileName, sNoSpaces);
            // For profile Foo the script is named CompileBackend.Foo.<subextension>.cmd and placed
            // under the product home's Rider folder.
            var item = ImmutableFileItem.CreateFromStream(
                new RelativePath(FilenameCompileBackendNoExt + "." + profile.ProfileName + "." +
                                 Stages.SubextensionOfGeneratedFiles + ".cmd"),
                stream => { stream.WriteUtf8(sCmd); });
            var homedir = allassSrc.ProductHomeDir / RelRider;
            logger.Verbose("Writing the Compile Backend file for the current profile as {0} to {1}.",
                           item.QuoteIfNeeded(), homedir.QuoteIfNeeded());
            item.WriteToDirectoryIfDirtyWithMoveAside(homedir);
            return LocalPrepareWorkingCopy.Item;
        }

        // MelbeTra disable once InconsistentNaming
        [NotNull]
        static string MakeCompileBackendCmdBody([NotNull] string sProfileName, [NotNull] string sProfiles)
        {
            // The script body runs under both cmd and a POSIX shell. cmd treats the ":<<" line as
            // a label, runs the @CALL, and exits at GOTO :EOF before reaching the shell part. The
            // shell reads ":<<" as a here-document fed to the no-op ":" command, which swallows
            // the cmd lines up to ::CMDLITERAL, and then execs the .sh runner. Both branches pass
            // the same objective, profile name and profiles string; only the option prefix
            // differs, "/" versus "-".
            return
                "\r\n" +
                ":<<\"::CMDLITERAL\"\r\n" +
                "@CALL \"%~dp0\\..\\DevKit\\BuildSystem\\BuildRunnerCore.Download.cmd\" \"!BuildRunnerCoreCallResult\" /Artifact:BuildRunnerCoreCallObjective=EntryLocalExtractPackagesToBinDir \"&BuildRunnerCoreCallArtifactString=ProfileNameArtifact=" + sProfileName + "\" \"&BuildRunnerCoreCallArtifactString=ProfilesArtifact=" + sProfiles + "\"\r\n" +
                "@GOTO :EOF\r\n" +
                "::CMDLITERAL\r\n" +
                "exec \"$(cd \"$(dirname \"$0\")\"; pwd)/../DevKit/BuildSystem/BuildRunnerCore.Download.sh\" \"!BuildRunnerCoreCallResult\" -Artifact:BuildRunnerCoreCallObjective=EntryLocalExtractPackagesToBinDir \"&BuildRunnerCoreCallArtifactString=ProfileNameArtifact=" + sProfileName + "\" \"&BuildRunnerCoreCallArtifactString=ProfilesArtifact=" + sProfiles + "\"\r\n";
        }
        
        [BuildStep]
        // MelbeTra disable once InconsistentNaming
        public static LocalPrepareWorkingCopy EmitRunRiderCmd([NotNull] AllAssembliesOnEverything allass,
                                                              [NotNull] ProductHomeDirArtifact homedir,
                                                              [NotNull] ProfileNameArtifact profile,
                                                              [NotNull] Optional<ProfilesArtifact> maybeProfiles,
                                                              [NotNull] ILogger logger)
        {
            if (!(allass.FindSubplatformByClass<EmitLocalRiderCmdFiles>() is SubplatformOnSources))
            {
                return LocalPrepareWorkingCopy.Item;
            }
            var productHomeRider = homedir.ProductHomeDir / RelRider;
            // Without a runRider.cmd template there is nothing to patch, so no file is generated.
            if (!(productHomeRider / FilenameRunRider).ExistsFile)
            {
                return LocalPrepareWorkingCopy.Item;
            }
            var itemOrig = ImmutableFileItem.CreateFromDisk(productHomeRider / FilenameRunRider);
            var taeOrig = itemOrig.FileContent.ReadTextFromFile();
            // Group 1 takes the text from MELBETRA_HOST_BIN up to the nearest "Bin." on the same
            // line, and group 2 is the literal RiderBackend. The replacement keeps group 1 and
            // swaps group 2, so "MELBETRA_HOST_BIN=..\Bin.RiderBackend" becomes
            // "MELBETRA_HOST_BIN=..\Bin.Foo" for profile Foo.
            var reBin = new Regex(@"(MELBETRA_HOST_BIN.+?Bin\.)(RiderBackend)", RegexOptions.Multiline | RegexOptions.Compiled);
            var sPatched = reBin.Replace(taeOrig.Text, "$1" + profile.ProfileName);
            // The patched text is encoded with the encoding reported when the original was read,
            // so the copy keeps that encoding. For profile Foo it is named
            // runRider.Foo.<subextension>.cmd.
            var item = ImmutableFileItem.CreateFromStream(itemOrig.RelativePath.ChangeExtension(profile.ProfileName + "." + Stages.SubextensionOfGeneratedFiles + ".cmd"),
                                                          stream => stream.Write(taeOrig.Encoding.GetBytes(sPatched)));
            logger.Verbose("Writing a Run Rider Cmd file for the {0} profile as {1} to {2}.", profile.QuoteIfNeeded(), item.QuoteIfNeeded(), productHomeRider.QuoteIfNeeded());
            item.WriteToDirectoryIfDirtyWithMoveAside(productHomeRider);

            return LocalPrepareWorkingCopy.Item;
        }

    }
}
