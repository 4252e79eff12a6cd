namespace GardaTro {
   partial class ExportDialog {
      /// <summary>
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.IContainer components = null;

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
      protected override void Dispose(bool disposing) {
         if(disposing && (components != null)) {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      #region Windows Form Designer generated code

      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent() {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportDialog));
         this.pictureCopy = new System.Windows.Forms.PictureBox();
         this.progressBar = new System.Windows.Forms.ProgressBar();
         this.textBoxAbove = new System.Windows.Forms.TextBox();
         this.textBoxBelow = new System.Windows.Forms.TextBox();
         this.buttonPlay = new System.Windows.Forms.Button();
         this.buttonFolder = new System.Windows.Forms.Button();
         this.buttonClose = new System.Windows.Forms.Button();
         this.pictureInfo = new System.Windows.Forms.PictureBox();
         this.labelComplete = new System.Windows.Forms.Label();
         this.prxEncoder = new AxPRXENCLib.AxProxyEncoder();
         this.labelStatus = new System.Windows.Forms.TextBox();
         ((System.ComponentModel.ISupportInitialize)(this.pictureCopy)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.pictureInfo)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.prxEncoder)).BeginInit();
         this.SuspendLayout();
         // 
         // pictureCopy
         // 
         this.pictureCopy.Image = ((System.Drawing.Image)(resources.GetObject("pictureCopy.Image")));
         this.pictureCopy.InitialImage = ((System.Drawing.Image)(resources.GetObject("pictureCopy.InitialImage")));
         this.pictureCopy.Location = new System.Drawing.Point(63, 12);
         this.pictureCopy.Name = "pictureCopy";
         this.pictureCopy.Size = new System.Drawing.Size(261, 50);
         this.pictureCopy.TabIndex = 0;
         this.pictureCopy.TabStop = false;
         // 
         // progressBar
         // 
         this.progressBar.Location = new System.Drawing.Point(12, 118);
         this.progressBar.Name = "progressBar";
         this.progressBar.Size = new System.Drawing.Size(365, 14);
         this.progressBar.TabIndex = 1;
         // 
         // textBoxAbove
         // 
         this.textBoxAbove.BackColor = System.Drawing.SystemColors.Control;
         this.textBoxAbove.BorderStyle = System.Windows.Forms.BorderStyle.None;
         this.textBoxAbove.Location = new System.Drawing.Point(12, 81);
         this.textBoxAbove.Multiline = true;
         this.textBoxAbove.Name = "textBoxAbove";
         this.textBoxAbove.ReadOnly = true;
         this.textBoxAbove.Size = new System.Drawing.Size(364, 31);
         this.textBoxAbove.TabIndex = 2;
         // 
         // textBoxBelow
         // 
         this.textBoxBelow.BackColor = System.Drawing.SystemColors.Control;
         this.textBoxBelow.BorderStyle = System.Windows.Forms.BorderStyle.None;
         this.textBoxBelow.Location = new System.Drawing.Point(13, 160);
         this.textBoxBelow.Multiline = true;
         this.textBoxBelow.Name = "textBoxBelow";
         this.textBoxBelow.ReadOnly = true;
         this.textBoxBelow.Size = new System.Drawing.Size(363, 44);
         this.textBoxBelow.TabIndex = 3;
         // 
         // buttonPlay
         // 
         this.buttonPlay.Location = new System.Drawing.Point(140, 210);
         this.buttonPlay.Name = "buttonPlay";
         this.buttonPlay.Size = new System.Drawing.Size(75, 23);
         this.buttonPlay.TabIndex = 4;
         this.buttonPlay.Text = "&Play";
         this.buttonPlay.UseVisualStyleBackColor = true;
         this.buttonPlay.Click += new System.EventHandler(this.buttonPlay_Click);
         // 
         // buttonFolder
         // 
         this.buttonFolder.Location = new System.Drawing.Point(221, 210);
         this.buttonFolder.Name = "buttonFolder";
         this.buttonFolder.Size = new System.Drawing.Size(75, 23);
         this.buttonFolder.TabIndex = 5;
         this.buttonFolder.Text = "Open &Folder";
         this.buttonFolder.UseVisualStyleBackColor = true;
         this.buttonFolder.Click += new System.EventHandler(this.buttonFolder_Click);
         // 
         // buttonClose
         // 
         this.buttonClose.Location = new System.Drawing.Point(302, 210);
         this.buttonClose.Name = "buttonClose";
         this.buttonClose.Size = new System.Drawing.Size(75, 23);
         this.buttonClose.TabIndex = 6;
         this.buttonClose.Text = "Cancel";
         this.buttonClose.UseVisualStyleBackColor = true;
         this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
         // 
         // pictureInfo
         // 
         this.pictureInfo.Image = ((System.Drawing.Image)(resources.GetObject("pictureInfo.Image")));
         this.pictureInfo.InitialImage = ((System.Drawing.Image)(resources.GetObject("pictureInfo.InitialImage")));
         this.pictureInfo.Location = new System.Drawing.Point(12, 12);
         this.pictureInfo.Name = "pictureInfo";
         this.pictureInfo.Size = new System.Drawing.Size(45, 50);
         this.pictureInfo.TabIndex = 7;
         this.pictureInfo.TabStop = false;
         this.pictureInfo.Visible = false;
         // 
         // labelComplete
         // 
         this.labelComplete.AutoSize = true;
         this.labelComplete.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.labelComplete.Location = new System.Drawing.Point(66, 26);
         this.labelComplete.Name = "labelComplete";
         this.labelComplete.Size = new System.Drawing.Size(160, 20);
         this.labelComplete.TabIndex = 8;
         this.labelComplete.Text = "Conversion Complete";
         this.labelComplete.Visible = false;
         // 
         // prxEncoder
         // 
         this.prxEncoder.Enabled = true;
         this.prxEncoder.Location = new System.Drawing.Point(330, 12);
         this.prxEncoder.Name = "prxEncoder";
         this.prxEncoder.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("prxEncoder.OcxState")));
         this.prxEncoder.Size = new System.Drawing.Size(192, 192);
         this.prxEncoder.TabIndex = 9;
         this.prxEncoder.Visible = false;
         // 
         // labelStatus
         // 
         this.labelStatus.BackColor = System.Drawing.SystemColors.Control;
         this.labelStatus.BorderStyle = System.Windows.Forms.BorderStyle.None;
         this.labelStatus.Location = new System.Drawing.Point(14, 135);
         this.labelStatus.Name = "labelStatus";
         this.labelStatus.ReadOnly = true;
         this.labelStatus.Size = new System.Drawing.Size(361, 13);
         this.labelStatus.TabIndex = 10;
         this.labelStatus.Text = "Starting conversion.";
         // 
         // ExportDialog
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.ClientSize = new System.Drawing.Size(388, 245);
         this.Controls.Add(this.labelStatus);
         this.Controls.Add(this.prxEncoder);
         this.Controls.Add(this.labelComplete);
         this.Controls.Add(this.pictureInfo);
         this.Controls.Add(this.buttonClose);
         this.Controls.Add(this.buttonFolder);
         this.Controls.Add(this.buttonPlay);
         this.Controls.Add(this.textBoxBelow);
         this.Controls.Add(this.textBoxAbove);
         this.Controls.Add(this.progressBar);
         this.Controls.Add(this.pictureCopy);
         this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
         this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
         this.MaximizeBox = false;
         this.Name = "ExportDialog";
         this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
         this.Text = "Export Recording";
         this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ExportDialog_FormClosing);
         this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ExportDialog_FormClosed);
         this.Load += new System.EventHandler(this.ExportDialog_Load);
         ((System.ComponentModel.ISupportInitialize)(this.pictureCopy)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.pictureInfo)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.prxEncoder)).EndInit();
         this.ResumeLayout(false);
         this.PerformLayout();
      }

      #endregion

      private System.Windows.Forms.PictureBox pictureCopy;
      private System.Windows.Forms.ProgressBar progressBar;
      private System.Windows.Forms.TextBox textBoxAbove;
      private System.Windows.Forms.TextBox textBoxBelow;
      private System.Windows.Forms.Button buttonPlay;
      private System.Windows.Forms.Button buttonFolder;
      private System.Windows.Forms.Button buttonClose;
      private System.Windows.Forms.PictureBox pictureInfo;
      private System.Windows.Forms.Label labelComplete;
      private AxPRXENCLib.AxProxyEncoder prxEncoder;
      private System.Windows.Forms.TextBox labelStatus;
   }
}
