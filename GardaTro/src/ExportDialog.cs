using System;
using System.ComponentModel;
using System.Resources;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using AxPRXENCLib;
using PRXCMNLib;

namespace GardaTro {
   public partial class ExportDialog : Form {
    [DllImport("user32.dll")]
    private static extern bool HideCaret(IntPtr hWnd);

      public delegate void ExportDialogClosedHandler();
      public event ExportDialogClosedHandler ExportDialogClosed;

      private bool running; // true if we are exporting the video
      private bool closing; // flag the form to close when the current processing is complete

      private int encoding_length;

      private String output_file;
      private String session_key;

      private bool download_audio;
      private bool downloading_audio;
      private Uri audio_download_uri;
      private int input_audio_offset;
      private System.Net.WebClient web_client;
      private String audio_local_url;

      public ExportDialog() {

         InitializeComponent();

         prxEncoder.appname = Application.ProductName;

         // register event handlers for the various events.
         prxEncoder.onConnectAudioSuccess += new AxPRXENCLib._ProxyEncoderEvents_onConnectAudioSuccessEventHandler(prxEncoder_onConnectAudioSuccess);
         prxEncoder.onConnectProgress += new AxPRXENCLib._ProxyEncoderEvents_onConnectProgressEventHandler(prxEncoder_onConnectProgress);
         prxEncoder.onEncodeComplete += new AxPRXENCLib._ProxyEncoderEvents_onEncodeCompleteEventHandler(prxEncoder_onEncodeComplete);
         prxEncoder.onEncodeError += new AxPRXENCLib._ProxyEncoderEvents_onEncodeErrorEventHandler(prxEncoder_onEncodeError);
         prxEncoder.onEncodeProgress += new AxPRXENCLib._ProxyEncoderEvents_onEncodeProgressEventHandler(prxEncoder_onEncodeProgress);
         prxEncoder.onEncodeStart += new AxPRXENCLib._ProxyEncoderEvents_onEncodeStartEventHandler(prxEncoder_onEncodeStart);

         // initialize members, in case the user cancels before conversion starts and we need to close
         running = false;
         closing = false;
         encoding_length = 0;
         output_file = null;
         session_key = "";
         download_audio = false;
         downloading_audio = false;
         audio_download_uri = null;
         input_audio_offset = 0;
         web_client = null;
         audio_local_url = null;

         // initialize UI
         progressBar.Minimum = 0;
         progressBar.Maximum = 100;
         progressBar.Value = 0;
         buttonPlay.Enabled = false;
         buttonFolder.Enabled = false;
         buttonClose.Text = "Cancel";

         Text = "Export Recording";
      }

      /// <summary>
      /// Sets the input video to the specified URL.
      /// </summary>
      /// <param name="videourl"></param>
      public void SetVideoFromURL(String videourl) {
         // For a URL this takes the last path segment, used only in the window title during
         // progress.
         session_key = System.IO.Path.GetFileName(videourl);

         prxEncoder.SetInputRecordingFileURL(videourl, "", (IProxyCertError)null);

         textBoxAbove.Lines = new String[] { "Converting from URL:", videourl };
         // Putting the caret at the end keeps the last line, the URL, in view in the small box.
         textBoxAbove.Select(textBoxAbove.Text.Length, 0);

         // Focus moves to the progress bar and the caret is hidden so that the read-only box shows
         // no cursor.
         progressBar.Select();
         HideCaret(this.textBoxAbove.Handle);
      }

      /// <summary>
      /// Sets the input video information for a session from a Proxy Recording Gateway. This information
      /// can be obtained from an LRMSLib.LrmsSession object.
      /// </summary>
      /// <param name="bstrProtocol">Protocol string, format "PRX:NNNN" (from LrmsSession.Protocol)</param>
      /// <param name="bstrStationName">Gateway name (from LrmsSession.StationName)</param>
      /// <param name="bstrSessionKey">Session ID (from LrmsSession.SessionKey)</param>
      /// <param name="credentials">username or domain\username. Do not prompt.</param>
      /// <param name="certError">Certificate error event handler. Do not prompt.</param>
      public void SetVideoFromGateway(String bstrProtocol, String bstrStationName, String bstrSessionKey, String credentials, IProxyCertError certError) {
         session_key = bstrSessionKey;

         prxEncoder.SetInputGatewayRecordedSession(bstrProtocol, bstrStationName, bstrSessionKey, credentials, certError);

         textBoxAbove.Lines = new String[] { "Converting via Gateway " + bstrStationName, "SessionID: " + bstrSessionKey };
         textBoxAbove.Select(textBoxAbove.Text.Length, 0);

         progressBar.Select();
         HideCaret(this.textBoxAbove.Handle);

         Text = "Export Recording: " + bstrSessionKey;
      }

      /// <summary>
      /// Sets the output file path for the exported recording file.
      /// </summary>
      /// <param name="outputPath"></param>
      public void SetOutputFile(String outputPath) {
         output_file = outputPath;
         prxEncoder.SetOutputVideoFile(output_file);

         textBoxBelow.Lines = new String[] { "Destination:", outputPath };
         textBoxBelow.Select(textBoxBelow.Text.Length, 0);

         progressBar.Select();
         HideCaret(this.textBoxBelow.Handle);
      }
      
      /// <summary>
      /// Sets the Audio url. A local file is passed to the encoder directly,
      /// a remote file is downloaded before encoding starts.
      /// </summary>
      /// <param name="audiourl">Audio release file URL.</param>
      /// <param name="audiostartposition">Audio start time, in seconds.</param>
      public void SetAudio(string audiourl, int audiostartposition) {
         // Throws UriFormatException for a string that is not an absolute URI; relative paths are
         // rejected.
         audio_download_uri = new System.Uri(audiourl);

         if(audio_download_uri.IsFile) {
            prxEncoder.SetInputAudioFile(audiourl);
            if(audiostartposition != 0) {
               // The offset is given in seconds and passed on in milliseconds, so 90 becomes
               // 90000.
               prxEncoder.SetInputAudioOffset(audiostartposition * 1000);
            }
            return;
         }

         this.download_audio = true;
         // Kept in seconds and converted only once the download has finished, in the same way as
         // for a local file.
         this.input_audio_offset = audiostartposition;
      }

      /// <summary>
      /// This is the main code execution. This function begins the video conversion process.
      /// 
      /// We need to do this after Load() is finished, so we have a Handle to invoke our functions.
      /// To do this, we call Begin() from within the Load event handler.
      /// </summary>
      private void Begin() {
         // if we don't need to prepare the audio offline, then skip to encoding.
         if(download_audio == false) {
            BeginEncoding();
            return;
         }

         // here, we need to download the remote audio file

         labelStatus.Text = "Downloading Audio file.";
         Text = "Downloading Audio file.";

         web_client = new System.Net.WebClient();
         web_client.DownloadProgressChanged += new System.Net.DownloadProgressChangedEventHandler(web_client_DownloadProgressChanged);
         web_client.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler(web_client_DownloadFileCompleted);

         // GetTempFileName already creates an empty file, which the download overwrites and
         // FormClosed deletes.
         audio_local_url = System.IO.Path.GetTempFileName();
         // Set before the async call so that a cancel during the download goes to CancelAsync
         // rather than closing the form.
         downloading_audio = true;
         try {
            web_client.DownloadFileAsync(audio_download_uri, audio_local_url);
         } catch(Exception ex) {
            downloading_audio = false;
            OnError("Audio download failed. " + String.Format("Error: {0}", ex.Message));
         }

         // execution will continue with web_client_DownloadProgressChanged and web_client_DownloadFileCompleted
      }

      /// <summary>
      /// Start the video conversion. This is called after we've finished downloading the audio file (if we need to).
      /// </summary>
      private void BeginEncoding() {

         // write the profile: since we're a ClickOnce app, we can't write the profile beforehand.
         byte[] profileBytes = Properties.Resources.ExportRecording;
         String profileLocation = System.IO.Path.Combine(
            System.Environment.GetFolderPath(Environment.SpecialFolder.Personal),
            "ExportRecordingClickOnce.prx"
         );
         // An existing profile file is kept as is; a changed embedded profile only reaches the
         // user once the old file is deleted.
         if(System.IO.File.Exists(profileLocation) == false) {
            System.IO.File.WriteAllBytes(profileLocation, profileBytes);
         }

         prxEncoder.SetInputProfileFile(profileLocation);

         // Set before StartEncoding so that a cancel arriving while encoding goes to
         // CancelEncoding instead of closing the form at once.
         running = true;
         try {
            prxEncoder.StartEncoding();
         } catch {
            running = false;
            throw;
         }

         // execution will continue through events onEncodeProgress (multiple times) and onEncodeComplete (once)
      }
      
      /// <summary>
      /// Triggered when the audio file is finished downloading.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void web_client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e) {
         // A cancellation can only come from CloseExportDialog, so closing is already set and
         // OnError closes the form.
         if(e.Cancelled) {
            downloading_audio = false;
            OnError("Audio download has been canceled.");
            return;
         }

         if(e.Error != null) {
            downloading_audio = false;
            OnError("Audio download failed. " + String.Format("Error: {0}", e.Error.Message));
            return;
         }
         
         labelStatus.Text = String.Format("Audio download finished successfully.");
         Text = "Export Recording";
         downloading_audio = false;

         // set audio input file
         prxEncoder.SetInputAudioFile(audio_local_url);
         if(input_audio_offset != 0) {
            prxEncoder.SetInputAudioOffset(input_audio_offset * 1000);
         }

         BeginEncoding();
      }

      /// <summary>
      /// Triggered when part of the audio file has been downloaded.
      /// 
      /// Sets the progress bar to the progress in the download.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void web_client_DownloadProgressChanged(object sender, System.Net.DownloadProgressChangedEventArgs e) {
         // ProgressPercentage stays within 0 to 100, matching the range set on the progress bar.
         progressBar.Value = e.ProgressPercentage;
         labelStatus.Text = String.Format("Downloading Audio file: {0}%.", progressBar.Value.ToString());
         Text = String.Format("{0}% of Audio file", progressBar.Value.ToString());
      }

      #region events

      private void ExportDialog_Load(object sender, EventArgs e) {
         // Called from Load so that the window handle exists before download or encoder events
         // reach the form.
         Begin();
      }

      private void buttonPlay_Click(object sender, EventArgs e) {
         // Checked again on every click because the file may have been moved or deleted after the
         // export.
         if(output_file == null || System.IO.File.Exists(output_file) == false) {
            MessageBox.Show(this,
               "Could not find the output file.",
               Application.ProductName + " Error");
            return;
         }

         try {
            System.Diagnostics.Process p = System.Diagnostics.Process.Start(output_file);
         } catch(Exception ex) {
            MessageBox.Show(this, String.Format("Exception while trying to open output file: {0}", ex.Message),
               Application.ProductName + " Error");
         }
      }

      private void buttonFolder_Click(object sender, EventArgs e) {
         if(output_file == null || System.IO.File.Exists(output_file) == false) {
            MessageBox.Show(
               this,
               "Could not find the output file.",
               Application.ProductName + " Error"
            );
            return;
         }

         try {
            // The path is quoted so that spaces do not split it; /select opens the folder with the
            // file highlighted.
            System.Diagnostics.Process.Start("explorer.exe", "/select,\"" + output_file + "\"");
         } catch(Exception ex) {
            MessageBox.Show(
               this,
               String.Format("Exception while trying to open output file: {0}", ex.Message),
               Application.ProductName + " Error"
            );
         }
      }

      private void buttonClose_Click(object sender, EventArgs e) {
         CloseExportDialog();
      }

      private void ExportDialog_FormClosing(object sender, FormClosingEventArgs e) {
         CloseExportDialog();
         // The form stays open until the download or encoder reports that it has stopped.
         if(downloading_audio == true || running == true) {
            e.Cancel = true;
         }
      }

      private void ExportDialog_FormClosed(object sender, FormClosedEventArgs e) {
         if(audio_local_url != null) {
            // Only set when a remote soundtrack was downloaded, so the temporary copy is removed
            // whatever the outcome.
            System.IO.File.Delete(audio_local_url);
         }

         if(ExportDialogClosed != null) {
            ExportDialogClosed();
         }
      }

      /// <summary>
      /// Shared by the Close/Cancel button and FormClosing; the Close() calls made here raise
      /// FormClosing again, and the closing flag turns that second entry into a no-op.
      /// </summary>
      public void CloseExportDialog() {
         // only let the dialog be manually closed once
         if(closing == true) {
            return;
         }

         // flag the dialog as currently closing, prevent the user from exporting twice
         closing = true;

         // Cancelling the download completes it as cancelled, which reports through OnError; with
         // closing set, OnError then closes the form.
         if(downloading_audio == true) {
            web_client.CancelAsync();
            return;
         }

         // if we are currently encoding, cancel the encoding. an event will
         // be called once we stop the prxEncoder, and the window will close.
         if(running == true) {
            // The encoder reports cancellation through its error or complete event, whose handler
            // closes the form because closing is set.
            try {
               prxEncoder.CancelEncoding();
            } catch(System.Runtime.InteropServices.COMException) {
               // we are in the process of closing the encoder.
               running = false;
               Close();
            }
            return;
         }

         Close();
      }

      private void prxEncoder_onEncodeStart(object sender, AxPRXENCLib._ProxyEncoderEvents_onEncodeStartEvent e) {
         // The length arrives in milliseconds; the status text below shows whole seconds, so
         // 125500 reads as 125.
         encoding_length = (int)e.ulLength;
         labelStatus.Text = String.Format("Connected. Encoding length: {0} seconds.", (encoding_length / 1000));
      }

      private void prxEncoder_onEncodeProgress(object sender, AxPRXENCLib._ProxyEncoderEvents_onEncodeProgressEvent e) {
         // Progress events before onEncodeStart have no length to divide by, so they are ignored.
         if(encoding_length == 0) {
            return;
         }

         // Both values are in milliseconds, e.g. 45000 of 180000 gives 25. A time past the
         // reported length is capped at 100, since ProgressBar.Value rejects more.
         progressBar.Value = Math.Min(100, (int)(((float)e.ulTime / (float)encoding_length) * 100.0));
         labelStatus.Text = String.Format("Converted {0} seconds ({1}%).", (e.ulTime / 1000), progressBar.Value.ToString());
         Text = String.Format("{0}% of {1}", progressBar.Value.ToString(), session_key);
      }

      private void prxEncoder_onEncodeError(object sender, AxPRXENCLib._ProxyEncoderEvents_onEncodeErrorEvent e) {
         OnError(String.Format("Conversion Error: {0:x}.", Program.GetProxyErrorInfo(e.lErrorID)));
      }

      private void prxEncoder_onEncodeComplete(object sender, AxPRXENCLib._ProxyEncoderEvents_onEncodeCompleteEvent e) {
         OnSuccess();
      }
      #endregion

      #region display functions
      /// <summary>
      /// When the user asked to close during encoding, the window closes as soon as the result is
      /// known.
      /// </summary>
      private void OnSuccess() {
         running = false;
         buttonClose.Text = "Close";
         buttonPlay.Enabled = true;
         buttonFolder.Enabled = true;
         pictureCopy.Hide();
         pictureInfo.Show();
         labelComplete.Show();
         labelComplete.Text = "Conversion Complete";
         labelStatus.Text = "Conversion completed successfully.";
         Text = "Conversion complete";

         if(closing == true) {
            Close();
         }
      }

      private void OnError(String error_text) {
         running = false;
         buttonClose.Text = "Close";
         pictureCopy.Hide();
         pictureInfo.Show();
         labelComplete.Show();
         labelComplete.Text = "Conversion Error";
         labelStatus.Text = error_text;
         Text = "Conversion failed";

         if(closing == true) {
            Close();
         }
      }

      /// <summary>
      /// The thresholds are checked from highest to lowest, so each message covers the range up to
      /// the next higher bound. Below 1000 they describe a direct connection, from 1000 up a
      /// connection through a gateway. Negative values give an empty status.
      /// </summary>
      private String ComputeProgressMessage(int ulProgress) {
         if(ulProgress >= 3999)
            return "Connection complete";
         else if(ulProgress >= 3000)
            return "Receiving data...";
         else if(ulProgress >= 2200)
            return "Authenticating end-to-end...";
         else if(ulProgress >= 1999)
            return "Waiting for data...";
         else if(ulProgress >= 1800)
            return "Gateway is initializing...";
         else if(ulProgress >= 1400)
            return "Gateway is authenticating...";
         else if(ulProgress >= 1200)
            return "Gateway is connecting...";
         else if(ulProgress >= 1080)
            return "Gateway is retrying after WOL...";
         else if(ulProgress >= 1040)
            return "Gateway is sending WOL signal...";
         else if(ulProgress >= 1000)
            return "Gateway is searching...";
         else if(ulProgress >= 999)
            return "Waiting for data...";
         else if(ulProgress >= 800)
            return "Initializing...";
         else if(ulProgress >= 400)
            return "Authenticating...";
         else if(ulProgress >= 200)
            return "Connecting...";
         else if(ulProgress >= 0)
            return "Searching...";
         else
            return "";
      }

      private void prxEncoder_onConnectProgress(object sender, AxPRXENCLib._ProxyEncoderEvents_onConnectProgressEvent e) {
         labelStatus.Text = ComputeProgressMessage(e.ulProgress);
      }

      private void prxEncoder_onConnectAudioSuccess(object sender, AxPRXENCLib._ProxyEncoderEvents_onConnectAudioSuccessEvent e) {
      }

      #endregion
   }
}
