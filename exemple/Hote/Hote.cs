/*
 * runs a window whose docked panel receives an Exemple.Composant through USERCTRL when the form
 * loads. The window seeds the component with a value and keeps its size matched to the panel. On
 * close it prints the component's value, then disposes it.
 */
using System;
using System.Windows.Forms;
using TorraNex;

namespace Exemple
{
    /// <summary>
    /// joue la part de Faire : une fenêtre dont le panneau reçoit le composant
    /// </summary>
    static class Hote
    {
        [STAThread]
        static void Main()
        {
            Form form = new Form();
            Panel panel = new Panel();
            USERCTRL ctrl = new USERCTRL();
            panel.Dock = DockStyle.Fill;
            form.Text = "Faire";
            form.Controls.Add(panel);
            form.Load += delegate
            {
                // the two strings are the assembly name and the full type name, the same pair the
                // tests pass.
                ctrl.CreateUserControl(panel.Handle, panel.Width, panel.Height, "Composant", "Exemple.Composant");
                ctrl.Valeur = "Dupont;Jean";
                ctrl.SetFocus();
                // the resize handler is attached only after creation, so ctrl.size never runs
                // before a component exists.
                panel.Resize += delegate { ctrl.size(panel.Width, panel.Height); };
            };
            form.FormClosed += delegate
            {
                // the value is read before Dispose, which releases the component.
                Console.WriteLine(ctrl.Valeur);
                ctrl.Dispose();
            };
            Application.Run(form);
        }
    }
}
