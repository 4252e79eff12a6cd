/*
 * A dialog that lets the user pick one string from a list that is filled in later. The presenter
 * sets UIBusy and ItemList, listens for RequestSelectionComplete or RequestCancel, then reads
 * SelectedItem. The list, the busy state and error messages are marshalled to the UI thread, so
 * they can be set from any thread.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ProxyInstallerWizardUI
{
    /// <summary>
    /// A popup listing servers or databases to pick one from; the list arrives from a worker
    /// thread once it is found.
    /// </summary>
    public class PickerView : Form, IPickerView, IWizardPopupView
    {
        private ListBox itemDisplay = new ListBox { Location = new Point(12, 12), Size = new Size(360, 200) };
        private Label busyDisplay = new Label { Location = new Point(12, 222), Size = new Size(180, 20), Text = "Searching..." };
        private Button okButton = new Button { Location = new Point(216, 218), Size = new Size(75, 26), Text = "OK" };
        private Button cancelButton = new Button { Location = new Point(297, 218), Size = new Size(75, 26), Text = "Cancel" };

        public event EventHandler RequestSelectionComplete;
        public event EventHandler RequestCancel;

        public PickerView()
        {
            ClientSize = new Size(384, 256);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            Controls.AddRange(new Control[] { itemDisplay, busyDisplay, okButton, cancelButton });
            AcceptButton = okButton;
            // OK and double-click raise RequestSelectionComplete only while an item is selected;
            // otherwise Raise is given null instead of the event.
            okButton.Click += (o, e) => (itemDisplay.SelectedItem != null ? RequestSelectionComplete : null).Raise(this);
            itemDisplay.DoubleClick += (o, e) => (itemDisplay.SelectedItem != null ? RequestSelectionComplete : null).Raise(this);
            cancelButton.Click += (o, e) => RequestCancel.Raise(this);
        }

        /// <summary>
        /// The form itself, which the wizard shows as its popup.
        /// </summary>
        public object NativeUIObject
        {
            get { return this; }
        }

        public List<string> ItemList
        {
            set
            {
                this.OnUIThread(() =>
                {
                    itemDisplay.Items.Clear();
                    // The whole list is replaced, which drops any previous selection.
                    itemDisplay.Items.AddRange(value.ToArray());
                });
            }
        }

        public string SelectedItem
        {
            // This is null when nothing is selected; items only come from ItemList, so the cast to
            // string holds.
            get { return (string)itemDisplay.SelectedItem; }
        }

        public bool UIBusy
        {
            set
            {
                this.OnUIThread(() =>
                {
                    busyDisplay.Visible = value;
                    // While busy, OK and the list are disabled, but Cancel stays enabled so the
                    // user can still back out.
                    okButton.Enabled = itemDisplay.Enabled = !value;
                });
            }
        }

        public void ShowErrorMessage(string Message)
        {
            // The message box is owned by this form so it stays in front of it, and it takes the
            // form's title as its caption.
            this.OnUIThread(() => MessageBox.Show(this, Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error));
        }
    }
}
