using System;
using System.Drawing;
using System.Windows.Forms;

namespace ProxyConnectionWindow
{
    /// <summary>
    /// The main window's message box: a message, a line of detail that can change while it is
    /// shown, optionally the user name and password fields, and its buttons. It is not modal: the
    /// window goes on drawing the host behind it. Answered tells which button closed it (-1 when
    /// it was closed otherwise); Dismiss closes it without an answer.
    /// </summary>
    class MessageDialog : Form
    {
        internal readonly Label Message = new Label { AutoSize = true, MaximumSize = new Size(420, 0), Padding = new Padding(0, 0, 0, 8) };
        internal readonly Label Detail = new Label { AutoSize = true, MaximumSize = new Size(420, 0) };
        internal readonly TextBox Username = new TextBox { Width = 260 };
        internal readonly TextBox Password = new TextBox { Width = 260, UseSystemPasswordChar = true };
        internal readonly CheckBox SavePassword = new CheckBox { Text = "Remember my password", AutoSize = true };
        internal readonly Button[] Buttons;
        private Action<int> answered;

        public MessageDialog(string caption, string message, bool credentials, Action<int> answered, params string[] buttons)
        {
            this.answered = answered;
            Text = caption;
            Message.Text = message;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            var layout = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Padding = new Padding(12) };
            layout.Controls.Add(Message);
            layout.Controls.Add(Detail);
            if (credentials)
            {
                layout.Controls.AddRange(new Control[] { new Label { Text = "User name", AutoSize = true }, Username, new Label { Text = "Password", AutoSize = true }, Password, SavePassword });
            }
            var buttonRow = new FlowLayoutPanel { AutoSize = true };
            Buttons = new Button[buttons.Length];
            for (int i = 0; i < buttons.Length; i++)
            {
                int index = i;
                Buttons[i] = new Button { Text = buttons[i] };
                Buttons[i].Click += (sender, e) => Answer(index);
                buttonRow.Controls.Add(Buttons[i]);
            }
            layout.Controls.Add(buttonRow);
            Controls.Add(layout);
            if (Buttons.Length > 0)
            {
                AcceptButton = Buttons[0];
            }
        }

        public void Dismiss()
        {
            answered = null;
            Close();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            Answer(-1);
        }

        private void Answer(int button)
        {
            Action<int> a = answered;
            answered = null;
            if (button >= 0)
            {
                Close();
            }
            if (a != null)
            {
                a(button);
            }
        }
    }
}
