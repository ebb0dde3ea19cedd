/*
 * Base class for the external controls built by USERCTRL, with overridable hooks for value,
 * properties and size. It keeps the handle given to its constructor and previews key messages to
 * run Tab navigation among its own children. A Tab that moves focus is consumed along with its
 * queued follow-up messages. A Tab with nowhere to go is sent on to the stored handle.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace TorraNex
{
    public class ValriTix : UserControl
    {
        /// <summary>
        /// Receives forwarded key-down messages; left unset by the parameterless constructor.
        /// </summary>
        public IntPtr _HwndParent;

        public ValriTix(IntPtr hwndParent)
        {
            this._HwndParent = hwndParent;
        }

        public ValriTix()
        {
        }

        [DllImport("user32.dll", CharSet=CharSet.Auto)]
        private static extern bool PeekMessage([In, Out] ref MSG msg, HandleRef hwnd, int msgMin, int msgMax, int remove);
        protected override bool ProcessKeyPreview(ref Message m)
        {
            if (m.Msg != 0x102 && m.Msg != 0x106 && m.Msg != 0x286)
            {
                // Adds the modifiers held now, so e.Shift reverses the Tab direction.
                KeyEventArgs args = new KeyEventArgs((Keys)(int)(long)m.WParam | Control.ModifierKeys);
                // Only codes 0x100 and 0x104 reach the Tab handling; every other previewed message
                // goes straight to the base class.
                if (m.Msg == 0x100 || m.Msg == 0x104)
                {
                    if (this.TrappedKeyDown(args))
                    {
                        if (args.SuppressKeyPress)
                        {
                            // Focus has moved, so queued messages of these three codes are
                            // discarded and do not follow the consumed Tab.
                            this.RemovePendingMessages(0x102, 0x102);
                            this.RemovePendingMessages(0x106, 0x106);
                            this.RemovePendingMessages(0x286, 0x286);
                        }
                        else if (!args.Handled)
                        {
                            // No next control was found: the first child becomes active again and
                            // the key-down is sent to _HwndParent, so a Tab past the last child
                            // reaches the host.
                            if (this.Controls != null && this.Controls.Count > 0)
                                this.ActiveControl = this.Controls[0];
                            SendMessageW(this._HwndParent, 0x100, m.WParam, m.LParam);
                            return base.ProcessKeyPreview(ref m);
                        }
                        if (args.Handled)
                        {
                            return args.Handled;
                        }
                    }
                }
            }
            return base.ProcessKeyPreview(ref m);
        }

        private void RemovePendingMessages(int msgMin, int msgMax)
        {
            if (!this.IsDisposed)
            {
                MSG msg = new MSG();
                IntPtr handle = this.Handle;
                // With remove set to 1, PeekMessage takes one matching message per call; the empty
                // loop repeats until none is left.
                do { } while (PeekMessage(ref msg, new HandleRef(this, handle), msgMin, msgMax, 1));
            }
        }

        [DllImport("user32.dll")]
        private static extern IntPtr SendMessageW(IntPtr hWnd, UInt32 Msg, IntPtr wParam, IntPtr lParam);
        [StructLayout(LayoutKind.Sequential)]
        private struct MSG
        {
            public IntPtr hwnd;
            public int message;
            public IntPtr wParam;
            public IntPtr lParam;
            public int time;
            public int pt_x;
            public int pt_y;
        }

        private bool TrappedKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Tab)
            {
                Control nextControl = null;
                if (this.ActiveControl == null)
                {
                    if (this.Controls != null && this.Controls.Count > 0)
                        nextControl = this.Controls[0];
                }
                else
                    nextControl = this.GetNextControl(this.ActiveControl, !e.Shift);

                if (nextControl != null)
                    nextControl.Focus();

                e.Handled = nextControl != null;
                e.SuppressKeyPress = nextControl != null;
                return true;
            }
            return false;
        }

        public virtual string GetValue()
        {
            return "";
        }

        public virtual void SetValue(string sValue)
        {
        }

        public virtual void SetProperties(string xmlProperties)
        {
        }

        /// <summary>
        /// USERCTRL.size calls this and then invalidates, so overrides can lay out their children
        /// for the new width and height.
        /// </summary>
        public virtual void size(int larg, int haut)
        {
            this.Width = larg;
            this.Height = haut;
        }
    }
}
