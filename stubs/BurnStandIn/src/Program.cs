// The Burn engine stand-in's start (see BurnEngine.cs):
//   mono BurnStandIn.exe [/uninstall|/modify|/layout [folder]] [/quiet|/passive]
// It ends with the code the bootstrapper application quits with.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace BurnStandIn
{
    public static class Program
    {
        static readonly string[] Switches = { "/uninstall", "/modify", "/layout", "/quiet", "/passive" };

        static int Main(string[] Args)
        {
            string folder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            int code = new BurnEngine(folder).Run(ParseCommandLine(Args));
            Console.WriteLine("Bundle ended with {0}", code);
            // The bootstrapper's window thread is a foreground thread.
            Environment.Exit(code);
            return code;
        }

        /// <summary>
        /// The command Burn hands the bootstrapper, from Burn's switches; other arguments are the
        /// command line it passes on.
        /// </summary>
        public static Command ParseCommandLine(string[] Args)
        {
            LaunchAction action = LaunchAction.Install;
            Display display = Display.Full;
            string layoutFolder = null;
            List<string> rest = new List<string>();
            for (int i = 0; i < Args.Length; i++)
            {
                switch (Args[i].ToLowerInvariant())
                {
                    case "/uninstall": action = LaunchAction.Uninstall; break;
                    case "/modify": action = LaunchAction.Modify; break;
                    case "/layout":
                        action = LaunchAction.Layout;
                        layoutFolder = i + 1 < Args.Length && !Switches.Contains(Args[i + 1].ToLowerInvariant()) ? Args[++i] : null;
                        break;
                    case "/quiet": display = Display.None; break;
                    case "/passive": display = Display.Passive; break;
                    default: rest.Add(Args[i]); break;
                }
            }

            // Burn hands the command over as a native structure; its fields are private here.
            object command = new Command();
            SetField(command, "action", action);
            SetField(command, "display", display);
            SetField(command, "restart", Restart.Prompt);
            SetField(command, "resume", ResumeType.None);
            SetField(command, "relation", RelationType.None);
            SetField(command, "wzCommandLine", string.Join(" ", rest));
            SetField(command, "wzLayoutDirectory", layoutFolder);
            return (Command)command;
        }

        static void SetField(object Command, string Name, object Value)
        {
            typeof(Command).GetField(Name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Command, Value);
        }
    }
}
