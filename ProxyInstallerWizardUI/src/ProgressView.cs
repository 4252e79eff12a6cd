using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ProxyInstallerWizardUI
{
    /// <summary>
    /// Wizard page showing the overall (major) progress and the current-step (minor) progress, each
    /// with a title, a message and a bar. Every setter redraws all of them from the fields.
    /// </summary>
    public class ProgressView : WizardViewBaseUserControl, IProgressView
    {
        /// <summary>
        ///     The major task to show.
        /// </summary>
        string majorTask;

        /// <summary>
        ///     The major task messages to show.
        /// </summary>
        string majorTaskMessage;

        /// <summary>
        ///     The major task progress percentage to show.
        /// </summary>
        int majorTaskPercentage;

        /// <summary>
        ///     The minor task to show.
        /// </summary>
        string minorTask;

        /// <summary>
        ///     The minor task message to show.
        /// </summary>
        string minorTaskMessage;

        /// <summary>
        ///     The minor task progress percentage to show.
        /// </summary>
        int minorTaskPercentage;

        /// <summary>
        ///     The minor task progress bar will be in indeterminate mode (scrolling moving bar) if this is true.
        /// </summary>
        private bool progressIsIndeterminate;

        private IContainer components;
        private Label majorTaskDisplay;
        private Label minorTaskDisplay;
        private ProgressBar progressDisplay;
        private ProgressBar overallProgressDisplay;
        private Label majorTaskMessageDisplay;
        private Label minorTaskMessageDisplay;

        public ProgressView()
        {
            // UpdateUI is not called here, so the labels show their designer text until the first
            // setter runs.
            this.InitializeComponent();
        }

        /// <summary>
        ///     The major task to show.
        /// </summary>
        public String MajorTask
        {
            set
            {
                this.majorTask = value;
                this.UpdateUI();
            }
        }

        /// <summary>
        ///     The major task message to show.
        /// </summary>
        public String MajorTaskMessage
        {
            set
            {
                this.majorTaskMessage = value;
                this.UpdateUI();
            }
        }

        /// <summary>
        ///     The major task progress percentage to show.
        /// </summary>
        public int MajorTaskPercentage
        {
            set
            {
                this.majorTaskPercentage = value;
                this.UpdateUI();
            }
        }

        /// <summary>
        ///     The minor task to show.
        /// </summary>
        public string MinorTask
        {
            set
            {
                this.minorTask = value;
                this.UpdateUI();
            }
        }

        /// <summary>
        ///     The minor task message to show.
        /// </summary>
        public string MinorTaskMessage
        {
            set
            {
                this.minorTaskMessage = value;
                this.UpdateUI();
            }
        }

        /// <summary>
        ///     The minor task progress percentage to show.
        /// </summary>
        public int MinorTaskPercentage
        {
            set
            {
                this.minorTaskPercentage = value;
                this.UpdateUI();
            }
        }

        /// <summary>
        ///     Sets the progress bar to indeterminate (scrolling bar) mode if this is true.
        /// </summary>
        public bool ProgressIsIndeterminate
        {
            set
            {
                this.progressIsIndeterminate = value;
                this.UpdateUI();
            }
        }

        #region Private Methods

        /// <summary>
        /// Update the UI based on the class' variables.
        /// </summary>
        private void UpdateUI()
        {
            // Setters may be called from a worker thread. Invoke marshals the redraw to the UI
            // thread and blocks the caller until it is done.
            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)delegate { this.UpdateUI(); });
                return;
            }

            // Overall Progress
            this.majorTaskDisplay.Text = this.majorTask;
            this.majorTaskMessageDisplay.Text = this.majorTaskMessage;
            // The bars keep the default range of 0 to 100, and setting Value outside it throws
            // ArgumentOutOfRangeException, so percentages must stay within 0 to 100.
            this.overallProgressDisplay.Value = this.majorTaskPercentage;

            // Child (Minor) Progress
            this.minorTaskDisplay.Text = this.minorTask;
            this.minorTaskMessageDisplay.Text = this.minorTaskMessage;
            // Value is still set in marquee mode, where the bar does not show it, so it appears
            // once blocks mode returns.
            this.progressDisplay.Value = this.minorTaskPercentage;

            // Only the minor bar can scroll; the overall bar always stays in its default blocks
            // style.
            if (this.progressIsIndeterminate)
            {
                this.progressDisplay.Style = ProgressBarStyle.Marquee;
            }
            else
            {
                this.progressDisplay.Style = ProgressBarStyle.Blocks;
            }
        }

        #endregion

        /// <summary>
        ///     Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.majorTaskDisplay = new Label();
            this.minorTaskDisplay = new Label();
            this.progressDisplay = new ProgressBar();
            this.overallProgressDisplay = new ProgressBar();
            this.majorTaskMessageDisplay = new Label();
            this.minorTaskMessageDisplay = new Label();
            this.SuspendLayout();
            //
            // majorTaskDisplay
            //
            this.majorTaskDisplay.AutoSize = true;
            this.majorTaskDisplay.Location = new Point(3, 0);
            this.majorTaskDisplay.Name = "majorTaskDisplay";
            this.majorTaskDisplay.Size = new Size(35, 13);
            this.majorTaskDisplay.TabIndex = 0;
            this.majorTaskDisplay.Text = "label1";
            //
            // minorTaskDisplay
            //
            this.minorTaskDisplay.AutoSize = true;
            this.minorTaskDisplay.Location = new Point(4, 80);
            this.minorTaskDisplay.Name = "minorTaskDisplay";
            this.minorTaskDisplay.Size = new Size(35, 13);
            this.minorTaskDisplay.TabIndex = 1;
            this.minorTaskDisplay.Text = "label1";
            //
            // progressDisplay
            //
            this.progressDisplay.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.progressDisplay.Location = new Point(7, 96);
            this.progressDisplay.Name = "progressDisplay";
            this.progressDisplay.Size = new Size(504, 23);
            this.progressDisplay.TabIndex = 2;
            //
            // overallProgressDisplay
            //
            this.overallProgressDisplay.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.overallProgressDisplay.Location = new Point(7, 16);
            this.overallProgressDisplay.Name = "overallProgressDisplay";
            this.overallProgressDisplay.Size = new Size(504, 23);
            this.overallProgressDisplay.TabIndex = 3;
            //
            // majorTaskMessageDisplay
            //
            this.majorTaskMessageDisplay.AutoSize = true;
            this.majorTaskMessageDisplay.Location = new Point(4, 42);
            this.majorTaskMessageDisplay.Name = "majorTaskMessageDisplay";
            this.majorTaskMessageDisplay.Size = new Size(35, 13);
            this.majorTaskMessageDisplay.TabIndex = 4;
            this.majorTaskMessageDisplay.Text = "label1";
            //
            // minorTaskMessageDisplay
            //
            this.minorTaskMessageDisplay.AutoSize = true;
            this.minorTaskMessageDisplay.Location = new Point(7, 126);
            this.minorTaskMessageDisplay.Name = "minorTaskMessageDisplay";
            this.minorTaskMessageDisplay.Size = new Size(35, 13);
            this.minorTaskMessageDisplay.TabIndex = 5;
            this.minorTaskMessageDisplay.Text = "label1";
            //
            // ProgressView
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.minorTaskMessageDisplay);
            this.Controls.Add(this.majorTaskMessageDisplay);
            this.Controls.Add(this.overallProgressDisplay);
            this.Controls.Add(this.progressDisplay);
            this.Controls.Add(this.minorTaskDisplay);
            this.Controls.Add(this.majorTaskDisplay);
            this.Name = "ProgressView";
            this.Size = new Size(528, 187);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
