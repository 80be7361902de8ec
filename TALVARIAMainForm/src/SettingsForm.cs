/*
 * Shows a small dialog with two actions, saving a new settings password and assigning an extension
 * with its PIN to this computer, both carried out by the controller, with each result written to
 * the bottom label. The static prompt is a separate modal one-line input that the main window uses
 * before opening the settings.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TALVARIAMainForm
{
    /// <summary>
    /// The settings: a new settings password, and this computer assigned to a PBX user.
    /// </summary>
    public class SettingsForm : Form
    {
        public TextBox textPassword = new TextBox(), textExtension = new TextBox(), textPin = new TextBox();
        public Label labelResult = new Label();

        public SettingsForm()
        {
            Text = "Settings";
            ClientSize = new Size(300, 150);
            // Rows are stacked 30 px apart at y 10, 40 and 70; the Extension row has no button,
            // and Assign reads its value.
            addRow("New password", textPassword, 10, "Save", (s, e) =>
                labelResult.Text = TALVARIAMainController.instance().saveSettingsPassword(textPassword.Text) ? "Password saved" : "Password not saved");
            addRow("Extension", textExtension, 40, null, null);
            // The result shows the name of the reassign code returned by the controller.
            addRow("PIN", textPin, 70, "Assign", (s, e) =>
                labelResult.Text = TALVARIAMainController.instance().assignUserToThisComputer(textExtension.Text, textPin.Text).ToString());
            textPassword.UseSystemPasswordChar = textPin.UseSystemPasswordChar = true;
            labelResult.SetBounds(10, 110, 280, 20);
            Controls.Add(labelResult);
        }

        /// <summary>
        /// The label sits 3 px lower than its box so the texts line up; with a null button no
        /// button is made and click is ignored.
        /// </summary>
        private void addRow(string label, TextBox box, int y, string button, EventHandler click)
        {
            Label l = new Label();
            l.Text = label;
            l.SetBounds(10, y + 3, 90, 20);
            box.SetBounds(100, y, 110, 20);
            box.AccessibleName = label;
            Controls.Add(l);
            Controls.Add(box);
            if (button != null)
            {
                Button b = new Button();
                b.Text = button;
                b.SetBounds(220, y, 70, 23);
                b.Click += click;
                Controls.Add(b);
            }
        }

        /// <summary>
        /// Asks for one line of text; null when cancelled.
        /// </summary>
        public static string prompt(string title, string label, bool password)
        {
            using (Form form = new Form())
            {
                TextBox box = new TextBox();
                Button ok = new Button();
                form.Text = title;
                form.ClientSize = new Size(260, 70);
                box.SetBounds(10, 10, 240, 20);
                box.UseSystemPasswordChar = password;
                box.AccessibleName = label;
                ok.Text = "OK";
                ok.DialogResult = DialogResult.OK;
                ok.SetBounds(175, 38, 75, 23);
                form.Controls.Add(box);
                form.Controls.Add(ok);
                form.AcceptButton = ok;
                // Enter presses OK through AcceptButton; closing the dialog any other way gives a
                // result other than OK, hence null. The text is read before the form is disposed.
                return form.ShowDialog() == DialogResult.OK ? box.Text : null;
            }
        }
    }
}
