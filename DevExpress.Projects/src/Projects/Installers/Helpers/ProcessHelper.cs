/*
 * Launches external programs with no window and no shell. It uses this to run each Visual Studio
 * executable found under Program Files with the /InstallVSTemplates switch. Launch failures are
 * swallowed, so callers get no signal when a program fails to start.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace DevExpress.Projects.Installers.Helpers {
    public class ProcessHelper {
        /// <summary>
        /// An empty fileName does nothing. When waitForExit is true, the call blocks until the
        /// process ends. Any exception from Start or WaitForExit is caught and ignored.
        /// </summary>
        public static void StartProcess(string fileName, string args, bool waitForExit) {
            Process process = CreateProcess(fileName, args);
            if(process == null)
                return;

            try {
                process.Start();
                if(waitForExit) {
                    process.WaitForExit();
                }
            } catch {
            }
        }

        static Process CreateProcess(string fileName, string args) {
            // The empty-name check is what lets StartProcess return early on a null process.
            if(fileName == string.Empty)
                return null;

            return new Process() {
                EnableRaisingEvents = true,
                StartInfo = CreateStartInfo(fileName, args)
            };
        }
        static ProcessStartInfo CreateStartInfo(string fileName, string args) {
            return new ProcessStartInfo() {
                FileName = fileName,
                Verb = "Open",
                WindowStyle = ProcessWindowStyle.Hidden,
                Arguments = args,
                UseShellExecute = false,
                CreateNoWindow = true,
            };
        }

        /// <summary>
        /// For majorVersionVS "14.0", the paths look like &lt;ProgramFiles&gt;\Microsoft Visual
        /// Studio 14.0\Common7\IDE\devenv.exe. Each of the three executables that exists is run in
        /// turn, and the method waits for each one to exit before it starts the next.
        /// </summary>
        public static void VSRegisterTemplates(string majorVersionVS) {
            string programdir = GetProgramFilesPath();
            string vsPath = string.Format("\\Microsoft Visual Studio {0}\\Common7\\IDE\\", majorVersionVS);

            string vsExe = programdir + vsPath + "devenv.exe";
            if(File.Exists(vsExe)) {
                StartProcess(vsExe, "/InstallVSTemplates", true);
            }

            string vcsExpressExe = programdir + vsPath + "VSCExpress.exe";
            if(File.Exists(vcsExpressExe)) {
                StartProcess(vcsExpressExe, "/InstallVSTemplates", true);
            }

            string vbExpressExe = programdir + vsPath + "VBExpress.exe";
            if(File.Exists(vbExpressExe)) {
                StartProcess(vbExpressExe, "/InstallVSTemplates", true);
            }
        }
        static string GetProgramFilesPath() {
            return Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
        }
    }
}
