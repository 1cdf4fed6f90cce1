using System;
using System.Windows.Forms;

namespace FolderSelect
{
    /// <summary>
    /// Lets the user pick a folder, owned by the given window. The picking is done by
    /// WinForms' FolderBrowserDialog.
    /// </summary>
    public class FolderSelectDialog
    {
        /// <summary>The chosen folder after ShowDialog returned true.</summary>
        public string FileName { get; private set; } = string.Empty;

        /// <summary>Shows the picker over the window with the given handle; true when a folder was chosen.</summary>
        public bool ShowDialog(IntPtr owner)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                if (dialog.ShowDialog(Control.FromHandle(owner)) != DialogResult.OK)
                {
                    return false;
                }
                FileName = dialog.SelectedPath;
                return true;
            }
        }
    }
}
