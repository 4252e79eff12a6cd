/*
 * Runs a macOS installer app: the entry point sets up logging and starts AppKit, the app delegate
 * opens the main window, and the window controller drives an InstallationDriver and shows its
 * progress. The controller creates the driver in WindowDidLoad, calls Init, then Start either at
 * once (auto start) or when OK is pressed. Driver events are queued onto the main thread to update
 * captions, messages and the level indicator. Quitting is routed through the controller: while
 * installing, the driver is paused and a Yes/No sheet decides between cancelling and resuming.
 * Once not installing, quitting launches a detached eject script first.
 */
using System;
using System.Linq;
using Foundation;
using AppKit;
using System.IO;
using System.Diagnostics;

namespace Proxy
{
	public static class Debug
	{
		/// <summary>
		/// Shared logger named "Installer", used by the app delegate and by the logging setup.
		/// </summary>
		public static Mono.Utility.SymeVio.Logger Log = new Mono.Utility.SymeVio.Logger("Installer");
	}


	namespace Mono.Mac.Installer
	{
		/// <summary>
		/// Registered under this Objective-C name so the XIB can create the window.
		/// </summary>
		[Register ("MainWindow")]
		public class MainWindow : NSWindow
		{
			#region Constructors

			// Called when created from unmanaged code
			public MainWindow (IntPtr handle) : base (handle)
			{
			    Initialize();
			}
			
			// Called when created directly from a XIB file
			[Export ("initWithCoder:")]
			public MainWindow (NSCoder coder) : base (coder)
			{
			    Initialize();
			}

			// Shared initialization code
			void Initialize ()
			{
			}

			#endregion

			void ReleaseDesignerOutlets ()
			{
			}
		}
	}	
}

namespace Proxy.Mono.Mac.Installer
{
	[Register ("MainWindowController")]
	public class MainWindowController : NSWindowController
	{
		#region Constructors

		// Called when created from unmanaged code
		public MainWindowController (IntPtr handle) : base (handle)
		{
		    Initialize();
		}
		
		// Called when created directly from a XIB file
		[Export ("initWithCoder:")]
		public MainWindowController (NSCoder coder) : base (coder)
		{
		    Initialize();
		}
		#endregion

		/// <summary>
		/// Created in WindowDidLoad; every handler and action below assumes it exists.
		/// </summary>
		Mono.Mac.InstallerLogic.InstallationDriver installer;
		/// <summary>
		/// Set to -1 by StartInstallation and raised by each new-task event, so the first task
		/// counts as zero completed tasks.
		/// </summary>
		int tasksComplete;
		/// <summary>
		/// True from StartInstallation until the Complete or Error handler runs; decides whether
		/// CancelAction asks to abort or quits.
		/// </summary>
		bool installing;
		/// <summary>
		/// The sheet currently shown, if any; cleared after the cancel sheet answers or by
		/// CloseExistingAlert.
		/// </summary>
		NSAlert alertMessage;
		/// <summary>
		/// Set once cancelling is confirmed, so late progress events do not overwrite the
		/// "Cancelling..." caption.
		/// </summary>
		bool suppressProgress;

		/// <summary>
		/// Set when quitting was asked for mid-install, so the app exits as soon as the installer
		/// finishes or fails.
		/// </summary>
		bool terminateAfterComplete;
		bool terminateAfterError;
		/// <summary>
		/// Bundle path from the app delegate, handed to the driver as its third argument.
		/// </summary>
		string appPath;

		[Outlet]
		AppKit.NSButton CancelButton { get; set; }

		[Outlet]
		AppKit.NSTextField CaptionDisplay { get; set; }

		[Outlet]
		AppKit.NSTextField MessageDisplay { get; set; }

		[Outlet]
		AppKit.NSButton OKButton { get; set; }

		[Outlet]
		AppKit.NSLevelIndicator ProgressDisplay { get; set; }

		[Outlet]
		AppKit.NSImageView StatusDisplay { get; set; }

		//strongly typed window accessor
		public new MainWindow Window
		{
			// Casts the base window to the registered MainWindow type.
			get {return (MainWindow)base.Window;}
		}
		public delegate void ShouldTerminateDelegate(bool ShouldTerminate);		

		/// <summary>
		/// Loads the "MainWindow" XIB; this is the constructor the app delegate uses.
		/// </summary>
		public MainWindowController(string AppPath) : base ("MainWindow")
		{
			appPath = AppPath;
		    Initialize();
		}

		// Shared initialization code
		void Initialize ()
		{
		
		}
		
		public override void WindowDidLoad ()
		{
			base.WindowDidLoad();		

			try
			{
				ProgressDisplay.FloatValue = 0.0f;
				ProgressDisplay.Enabled = false;
				CaptionDisplay.StringValue = "Initializing...";
				MessageDisplay.StringValue = "";

				terminateAfterError = false;
				terminateAfterComplete = false;

                // Skip(1) drops the executable path, leaving only the user arguments.
                string[] commandLineArgs = Environment.GetCommandLineArgs().Skip(1).ToArray();

                bool sendToNewInstance = commandLineArgs?.Contains("--from_instance") ?? false;

                // The folder holding the .app bundle, which shadows the appPath field; the field
                // is passed separately below.
                string appPath = System.IO.Path.GetDirectoryName (NSBundle.MainBundle.BundlePath);

                installer = new Mono.Mac.InstallerLogic.InstallationDriver(appPath, sendToNewInstance, this.appPath, commandLineArgs);
				installer.Complete += HandleInstallerComplete;
				installer.Error += HandleInstallerError;
				installer.ProgressStatusUpdate += HandleInstallerProgressStatusUpdate;
				installer.ProgressNewTask += HandleInstallerProgressNewTask;
				// Handlers are attached before Init so no event raised from it is missed.
				installer.Init();

				CaptionDisplay.StringValue = "Install";
				MessageDisplay.StringValue = string.Format("{0} will be installed into your home directory. Click OK to continue and perform the installation.", installer.Config.ProductName);

				// With auto start the OK button is hidden and the install runs without user input.
				if (installer.Config.AutoStart)
				{
					//disable the OK button and start installing automatically
					OKButton.Hidden = true;
					StartInstallation();
				}

			}
			catch (Exception ex)
			{
				CloseExistingAlert();
				OKButton.Enabled = false;

				// An exact type match, so only this exception shows its message inline with a
				// caution icon; every other failure opens an error sheet.
				if (ex.GetType() == typeof(Mono.Mac.InstallerLogic.InstallerCanceledByUserException))
				{
					//this is a bit hacky, but gets the job done
					CaptionDisplay.StringValue = "Error";
					MessageDisplay.StringValue = ex.Message;
					StatusDisplay.Image = NSImage.ImageNamed(NSImageName.Caution);
				}
				else
				{
					alertMessage = new NSAlert();
					alertMessage.MessageText = "Error";
					alertMessage.InformativeText = ex.Message;	

					alertMessage.BeginSheet(Window);	
				}
			}
		}

		void CloseExistingAlert()
		{
			if (alertMessage != null)
			{
				// Hides the sheet's window before the reference is dropped.
				alertMessage.Window.OrderOut(this);
				alertMessage = null;
			}
		}

		void HandleInstallerProgressStatusUpdate (object sender, Mono.Mac.InstallerLogic.ProgressStatus e)
		{
			// Control updates are queued to the main thread, where AppKit controls must be used.
			BeginInvokeOnMainThread(delegate {
				if (!suppressProgress)
				{
					MessageDisplay.StringValue = e.Message;
					// Each task gets an equal share of 100; e.g. with 4 tasks, 2 completed and the
					// current one at 40%, 100/4*2 + 40/4 = 50 + 10 = 60.
					ProgressDisplay.FloatValue = 100 / installer.NumberOfTasks * tasksComplete + e.PercentDone / installer.NumberOfTasks;				
				}
			});
		}
	
		void HandleInstallerProgressNewTask (object sender, string NewTask)
		{
			BeginInvokeOnMainThread(delegate {
				if (!suppressProgress)
				{
					CaptionDisplay.StringValue = NewTask;
					MessageDisplay.StringValue = "";		
					// The first new-task event lifts the count from -1 to 0, because that task has
					// only just begun.
					tasksComplete++;			
				}
			});
		}

		void HandleInstallerError (object sender, Exception e)
		{
			BeginInvokeOnMainThread(delegate {
				installing = false;
				CancelButton.Title = "Close";
				CancelButton.Enabled = true;
				ProgressDisplay.Enabled = false;
				ProgressDisplay.FloatValue = 0.0f;
				CaptionDisplay.StringValue = "Error";
				MessageDisplay.StringValue = e.Message;	
				StatusDisplay.Image = NSImage.ImageNamed(NSImageName.Caution);	

				// The inner exception's message replaces the plain one, joined with " : ".
				if (e.InnerException != null)
					MessageDisplay.StringValue = string.Format("{0} : {1}", e.Message, e.InnerException.Message);

				// Quitting was deferred during installation, so it happens here once the failure
				// is shown.
				if (terminateAfterError)
					NSApplication.SharedApplication.Terminate(this);
			});
		}
		
		void HandleInstallerComplete (object sender, EventArgs e)
		{	
			BeginInvokeOnMainThread(delegate {
				CaptionDisplay.StringValue = "Installation Complete";
				// An empty completion message from the config falls back to the generic text.
				if (installer.Config.CompletionMessage != "")
					MessageDisplay.StringValue = installer.Config.CompletionMessage;
				else
					MessageDisplay.StringValue = "The application has been installed.";

				installing = false;
				CancelButton.Title = "Close";
				CancelButton.Enabled = true;

				if (terminateAfterComplete)
					NSApplication.SharedApplication.Terminate(this);
			});
		}

		/// <summary>
		/// Called by the app delegate on a quit request; passing the application as sender marks
		/// the call as a termination rather than a button click.
		/// </summary>
		public void ShouldTerminate()
		{
			CancelAction(NSApplication.SharedApplication);
		}		

		void StartInstallation()
		{
			// Starts at -1 so the first new-task event yields zero completed tasks.
			tasksComplete = -1;
			
			installing = true;
			ProgressDisplay.Enabled = true;
			OKButton.Enabled = false;
			CancelButton.Enabled = true;			

			// Buttons are updated before Start so the user can cancel at once.
			installer.Start();
		}

		void DoCancelInstallation ()
		{
			// Blocks further progress updates so the cancelling state stays visible.
			suppressProgress = true;
			CancelButton.Enabled = false;
			CaptionDisplay.StringValue = "Cancelling...";
			MessageDisplay.StringValue = "";

			installer.Cancel();	
		}

		void OnCancelAlertMessageEnded(nint Response)
		{
			// 1000 is AppKit's first-button return, which is "Yes", the first button added in
			// CancelAction.
			if (1000 == (int)Response)
			{
				DoCancelInstallation();
			}
			else
			{		
				// Choosing "No" clears the pending quit as well, so the app keeps running after
				// the install.
				terminateAfterError = false;
				terminateAfterComplete = false;
				
				//resume the installer
				installer.Resume();
			}

			alertMessage = null;
		}

		void StartPostEjectScript()
		{
			// Nothing to eject unless the driver reports a disk image mount point.
			if (installer.DiskImageMountPoint == null)
				return;
			
			var shScriptName = "com.brisarix.installer.eject_dmg.sh";
			
			var shScriptPath = NSBundle.MainBundle.PathForResource (shScriptName, "");
			// The script is run from a copy in a temporary folder rather than from inside the disk
			// image about to be ejected.
			var tmpShScriptDir = Path.Combine (Path.GetTempPath (), Guid.NewGuid ().ToString ("N"));
			Directory.CreateDirectory (tmpShScriptDir);
			var tmpShScriptPath= Path.Combine (tmpShScriptDir, shScriptName);
			
			//copy the script to the temp directory
			File.Copy (shScriptPath, tmpShScriptPath, true);

			//make the file executable
			var attributes = NSFileManager.DefaultManager.GetAttributes (tmpShScriptPath);
			// 256, 128 and 64 are the owner read, write and execute bits, octal 0400, 0200 and
			// 0100.
			attributes.PosixPermissions = 256 + 128 + 64; //corresponds to chmod 700
			
			NSFileManager.DefaultManager.SetAttributes (attributes, tmpShScriptPath);
			
			//run the scrpt
			Process.Start (new ProcessStartInfo()
				{
					FileName = tmpShScriptPath,
					WorkingDirectory = "/tmp",
					Arguments = string.Format("{0} \"{1}\"", Process.GetCurrentProcess().Id.ToString(), installer.DiskImageMountPoint.Replace("\"", "\\\"")),
					UseShellExecute = true,
				});
		}

		[Action ("CancelAction:")]
		void CancelAction(Foundation.NSObject sender)
		{
			// While installing, the install is paused and a sheet asks whether to abort; otherwise
			// the app quits.
			if (installing)
			{
				if (sender == NSApplication.SharedApplication)
				{
					// Answers the Later reply from ApplicationShouldTerminate with "don't quit
					// yet"; the flags make the Complete or Error handler quit instead.
					NSApplication.SharedApplication.ReplyToApplicationShouldTerminate(false);
					terminateAfterError = true;
					terminateAfterComplete = true;
				}

				installer.Pause();

				alertMessage = new NSAlert();
				alertMessage.MessageText = "Cancel";
				alertMessage.InformativeText = "Would you like to abort the installation?";	
				alertMessage.AddButton("Yes");
				alertMessage.AddButton("No");

				// The answer reaches OnCancelAlertMessageEnded, which cancels or resumes.
				alertMessage.BeginSheetForResponse(Window, OnCancelAlertMessageEnded);
			}
			else
			{
				if (sender == NSApplication.SharedApplication)
				{
					//kick of the eject script, so it is completely decoupled from the program
					StartPostEjectScript();
					// The script starts before quitting is confirmed, with this process's id as
					// its first argument.
					NSApplication.SharedApplication.ReplyToApplicationShouldTerminate(true);
				}
				else
				{
					// A button click calls Terminate, which calls ApplicationShouldTerminate and
					// comes back here with the application as sender.
					NSApplication.SharedApplication.Terminate(this);
				}
			}
		}

		[Action ("OKAction:")]
		void OKAction(Foundation.NSObject sender)
		{
			StartInstallation();
		}

		/// <summary>
		/// Disposes each outlet that is set and nulls it, so a second call does nothing.
		/// </summary>
		void ReleaseDesignerOutlets ()
		{
			if (CancelButton != null) {
				CancelButton.Dispose ();
				CancelButton = null;
			}

			if (CaptionDisplay != null) {
				CaptionDisplay.Dispose ();
				CaptionDisplay = null;
			}

			if (MessageDisplay != null) {
				MessageDisplay.Dispose ();
				MessageDisplay = null;
			}

			if (OKButton != null) {
				OKButton.Dispose ();
				OKButton = null;
			}

			if (ProgressDisplay != null) {
				ProgressDisplay.Dispose ();
				ProgressDisplay = null;
			}

			if (StatusDisplay != null) {
				StatusDisplay.Dispose ();
				StatusDisplay = null;
			}
		}

	}
}

namespace Proxy.Mono.Mac.Installer
{
	class MainClass
	{
		/// <summary>
		/// NSApplication.Init must run before any AppKit use; logging is set up before the run loop
		/// starts.
		/// </summary>
		static void Main (string[] args)
		{
			NSApplication.Init ();

			SetupDiagnosticsLogging();
				
			NSApplication.Main(args);
		}

		static void SetupDiagnosticsLogging()
		{
			// Logging is off until the settings load, so a failure before that point logs nothing
			// at these levels.
			Mono.Utility.SymeVio.LogManager.LogLevel = Mono.Utility.SymeVio.LogLevel.None;
			Mono.Utility.SymeVio.LogManager.DebugFlags = 0x0000;

			try
			{
				Mono.Mac.DebugLogSettings.DebugLogSettings debugLogSettings = new Mono.Mac.DebugLogSettings.DebugLogSettings("com.brisarix.installer.plist");
				debugLogSettings.LoadLogSettings();

				// The file logger uses the level in force after the settings are loaded.
				Mono.Utility.SymeVio.MacFileLogger.Setup(Path.Combine(Environment.GetEnvironmentVariable("HOME"), "Library/Logs/com.brisarix/"), "Installer", Mono.Utility.SymeVio.LogManager.LogLevel);

				Mono.Utility.SymeVio.LogManager.SymeVio = new Mono.Utility.SymeVio.MacFileLogger("Installer");

				Debug.Log.WriteInfo("PROXY Pro installer application");
			}
			catch (Exception ex)
			{
				Mono.Utility.SymeVio.MacFileLogger.WriteErrorToSyslog("Installer SetupLogging Failed setup logging: {0} - {1}", new object[] { ex, ex.Message });

				// If setup fails, the error goes to syslog and the system diagnostics logger is
				// used instead.
				Mono.Utility.SymeVio.LogManager.SymeVio = new Mono.Utility.SymeVio.SystemDiagnosticsLogger();
				Debug.Log.WriteError("Installer SetupLogging Failed setup logging: {0} - {1}", new object[] { ex, ex.Message });
			}
		}
		
		public static void ShutdownLogging()
		{
			Mono.Utility.SymeVio.MacFileLogger.Shutdown();
		}
	}
}


namespace Proxy.Mono.Mac.Installer
{
	[Register ("AppDelegate")]
	public class AppDelegate : NSApplicationDelegate
	{
		MainWindowController mainWindowController;

		string GetAppPath()
		{
			// Use the launch path to extract the app path
			var args = Environment.GetCommandLineArgs();
			// The first argument is the executable path inside the bundle.
			var launchPath = args[0];

			int index = launchPath.LastIndexOf(".app", StringComparison.Ordinal);
			if (index == -1)
				return null;

			// E.g. "/Applications/X.app/Contents/MacOS/X": the last ".app" ends the result, giving
			// "/Applications/X.app".
			return launchPath.Substring(0, index + ".app".Length);
		}

		Version GetAppVersion() {

			string bundleVersion = (NSString)NSBundle.MainBundle.InfoDictionary["CFBundleVersion"];

			// An empty bundle version falls back to the short version string.
			if(bundleVersion.Length == 0) {
				bundleVersion = (NSString)NSBundle.MainBundle.InfoDictionary["CFBundleShortVersionString"];
			}

			string [] versionParts = bundleVersion.Split(new Char [] {'.'});

			// return the version int he form of a Version object
			switch(versionParts.Length) {

				case 4:
				return new Version(int.Parse(versionParts[0].Trim()), int.Parse(versionParts[1].Trim()), int.Parse(versionParts[2].Trim()), int.Parse(versionParts[3].Trim()));

				case 3:
				return new Version(int.Parse(versionParts[0].Trim()), int.Parse(versionParts[1].Trim()), int.Parse(versionParts[2].Trim()));

				case 2:
				// Two parts get a zero build number, e.g. "3.1" gives 3.1.0.
				return new Version(int.Parse(versionParts[0].Trim()), int.Parse(versionParts[1].Trim()), 0);

				default:
				// One part, or more than four, gives this fixed version.
				return new Version(10, 0, 0, 1000);
			}
		}

		public AppDelegate ()
		{
			Debug.Log.WriteError("AppDelegate Created. App Version: {0}, App Path: {1}. OSX Version: {2}", GetAppVersion().ToString(), GetAppPath(), NSProcessInfo.ProcessInfo.OperatingSystemVersionString);
		}
		
		public override void DidFinishLaunching (NSNotification notification)
		{
			mainWindowController = new MainWindowController(GetAppPath());
			mainWindowController.Window.MakeKeyAndOrderFront (this);
		}
		
		public override NSApplicationTerminateReply ApplicationShouldTerminate(NSApplication sender)
		{		
			// The real answer is sent later through ReplyToApplicationShouldTerminate in the
			// controller's CancelAction.
			mainWindowController.ShouldTerminate();
			
			return NSApplicationTerminateReply.Later;
		}
		
		public override void WillTerminate (NSNotification notification)
		{
			// Shuts down the file logger that SetupDiagnosticsLogging started.
			MainClass.ShutdownLogging();
		}
	}
}
