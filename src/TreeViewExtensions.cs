using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace EMLConverterWizard
{
    /// <summary>Tree-node helpers.</summary>
    public static class TreeViewExtensions
    {
        private const int TVIF_STATE = 0x8;
        private const int TVIS_STATEIMAGEMASK = 0xF000;
        private const int TVM_SETITEM = 0x1100 + 63;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct TVITEM
        {
            public int mask;
            public IntPtr hItem;
            public int state;
            public int stateMask;
            public IntPtr pszText;
            public int cchTextMax;
            public int iImage;
            public int iSelectedImage;
            public int cChildren;
            public IntPtr lParam;
        }

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, ref TVITEM lParam);

        /// <summary>
        /// Removes the check box of one node by clearing its state image in the native tree
        /// control. Mono draws its tree itself, with a check box on every node and no way to drop
        /// one, so there the node keeps its box.
        /// </summary>
        public static void HideCheckBox(this TreeNode node)
        {
            if (Type.GetType("Mono.Runtime") != null || node.TreeView == null)
            {
                return;
            }
            TVITEM item = new TVITEM { mask = TVIF_STATE, hItem = node.Handle, stateMask = TVIS_STATEIMAGEMASK, state = 0 };
            SendMessage(node.TreeView.Handle, TVM_SETITEM, IntPtr.Zero, ref item);
        }
    }
}
