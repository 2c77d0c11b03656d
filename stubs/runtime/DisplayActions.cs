// Stand-in for the job runtime: the dialogs that a job shows, as modal Windows Forms dialogs on
// the job's thread.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BrataVex.Shared.Runtime;
using BrataVex.Shared.Runtime.Actions;
using BrataVex.Shared.Runtime.Variants;

namespace BrataVex.Actions.Runtime
{
    public static class DisplayActions
    {
        /// <summary>A message with an OK button; with setTimeout it closes by itself, and buttonPressed is then empty.</summary>
        public static void ShowDialog(Variant dialogContent, Variant optionalTitle, ref Variant buttonPressed, int iconType, int top, int left, bool setTimeout, int timeoutInSeconds, bool topMost)
        {
            Icon icon = iconType == DialogIconType.Information ? SystemIcons.Information : iconType == DialogIconType.Error ? SystemIcons.Error : null;
            PictureBox picture = icon == null ? null : new PictureBox { Image = icon.ToBitmap(), Dock = DockStyle.Left, Width = 48, SizeMode = PictureBoxSizeMode.CenterImage };
            using (Form dialog = NewDialog((string)optionalTitle, (string)dialogContent, 180, picture, "OK"))
            {
                dialog.TopMost = topMost;
                if (top != 0 || left != 0)
                {
                    dialog.StartPosition = FormStartPosition.Manual;
                    dialog.Location = new Point(left, top);
                }
                if (setTimeout)
                {
                    Timer timer = new Timer { Interval = timeoutInSeconds * 1000 };
                    timer.Tick += delegate { timer.Stop(); dialog.Close(); };
                    dialog.Shown += delegate { timer.Start(); };
                    dialog.FormClosed += delegate { timer.Dispose(); };
                }
                buttonPressed = new TextVariant(Show(dialog, ActionErrors.MessageNotShown));
            }
        }

        /// <summary>A list of the CRLF-separated items; unknown1 to unknown5: no caller shows their meaning.</summary>
        public static void DisplaySelectDialog(Variant listName, Variant message, Variant listItems, ref Variant selectedItem, ref Variant selectedIndex, ref Variant buttonPressed, bool unknown1, bool unknown2, bool unknown3, bool unknown4, bool unknown5)
        {
            string[] items = ((string)listItems).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            if (items.Length == 0)
                throw new ActionException(ActionErrors.ListEmpty, "The list '" + (string)listName + "' has no items.");
            ListBox list = new ListBox { Dock = DockStyle.Bottom, Height = 130 };
            list.Items.AddRange(items);
            using (Form dialog = NewDialog((string)listName, (string)message, 260, list, "OK", "Cancel"))
            {
                buttonPressed = new TextVariant(Show(dialog, ActionErrors.ListNotShown));
                selectedItem = new TextVariant((string)list.SelectedItem);
                selectedIndex = new NumericVariant(list.SelectedIndex);
            }
        }

        /// <summary>Asks for a text; unknown1 to unknown3: no caller shows their meaning.</summary>
        public static void ShowInputDialog(Variant message, Variant title, Variant defaultValue, ref Variant userInput, ref Variant buttonPressed, bool unknown1, bool unknown2, bool unknown3)
        {
            TextBox input = new TextBox { Text = (string)defaultValue, Dock = DockStyle.Bottom };
            using (Form dialog = NewDialog((string)title, (string)message, 220, input, "OK", "Cancel"))
            {
                buttonPressed = new TextVariant(Show(dialog, ActionErrors.InputNotShown));
                userInput = new TextVariant(input.Text);
            }
        }

        /// <summary>
        /// A dialog with the text, the docked control (if any) and a row of buttons at the bottom;
        /// the first button accepts, the last cancels.
        /// </summary>
        private static Form NewDialog(string title, string text, int height, Control control, params string[] buttons)
        {
            Form dialog = new Form { Text = title, ClientSize = new Size(420, height), FormBorderStyle = FormBorderStyle.FixedDialog, MaximizeBox = false, MinimizeBox = false, StartPosition = FormStartPosition.CenterScreen, Tag = string.Empty };
            dialog.Controls.Add(new Label { Text = text, Dock = DockStyle.Fill, Padding = new Padding(8) });
            if (control != null)
                dialog.Controls.Add(control);
            FlowLayoutPanel row = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            foreach (string caption in buttons.Reverse())
            {
                Button button = new Button { Text = caption };
                button.Click += delegate { dialog.Tag = caption; dialog.Close(); };
                row.Controls.Add(button);
            }
            dialog.Controls.Add(row);
            dialog.AcceptButton = (Button)row.Controls[row.Controls.Count - 1];
            dialog.CancelButton = (Button)row.Controls[0];
            return dialog;
        }

        /// <summary>
        /// Shows the dialog until it closes, in a message loop of the job's thread, and hands back
        /// the text of the button pressed. Under Mono, ShowDialog would disable every window of
        /// the program, the notifier's Stop button too; on Windows it disables only the windows
        /// of its own thread, of which the job's thread has none.
        /// </summary>
        private static string Show(Form dialog, int errorId)
        {
            try
            {
                Application.Run(dialog);
            }
            catch (Exception exception) when (ActionErrors.Fails(exception))
            {
                throw new ActionException(errorId, "The dialog '" + dialog.Text + "' could not be shown: " + exception.Message, exception);
            }
            return (string)dialog.Tag;
        }
    }
}
