/*
 * Hosts a ValriTix control from an external assembly inside a native parent window.
 * CreateUserControl must run first: it loads the assembly, builds the control and moves its window
 * under the parent. Until that succeeds the field is null, and Valeur, SetProperties, SetFocus,
 * draw and size throw. After that they pass their calls on to the control, and Dispose releases
 * it.
 */
using System;
using System.Reflection;
using System.Globalization;
using System.IO;

namespace TorraNex
{
    /// <summary>
    /// classe de création de composants externes à insérer dans Faire
    /// </summary>
    public class USERCTRL : IDisposable
    {
        private ValriTix oxUserCtrl;

        public string Valeur
        {
            get
            {
                return oxUserCtrl.GetValue();
            }
            set
            {
                oxUserCtrl.SetValue(value);
            }
        }

        public void SetProperties(string xmlProperties)
        {
            oxUserCtrl.SetProperties(xmlProperties);
        }

        public void SetFocus()
        {
            oxUserCtrl.Focus();
        }

        public void CreateUserControl(IntPtr hwndParent, int larg, int haut, string NomAssembly, string NomClasse)
        {
            // Loads NomAssembly plus ".dll" from the directory of the running assembly; for
            // NomAssembly "Grille" that is Grille.dll beside it.
            Assembly theDLL = Assembly.LoadFrom(String.Format("{0}.dll", 
                Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), NomAssembly)));

            // The class name is matched ignoring case, and the constructor receives the parent of
            // hwndParent; any result that is not a ValriTix becomes null.
            oxUserCtrl = theDLL.CreateInstance(NomClasse, true, BindingFlags.CreateInstance, null,
                new Object[] { UnsafeMethods.GetParent(hwndParent) }, CultureInfo.InvariantCulture, null) as ValriTix;

            if (oxUserCtrl != null)
            {
                // Moves the control's window under hwndParent before it is sized and shown.
                UnsafeMethods.SetParent(oxUserCtrl.Handle, hwndParent);
                this.size(larg, haut);
                oxUserCtrl.Show();
            }
            else
                throw new InvalidCastException("La classe " + NomClasse + " est introuvable ou elle n'a pas le bon constructeur");
        }

        public void draw(int larg, int haut)
        {
            this.size(larg, haut);
        }

        public void size(int larg, int haut)
        {
            oxUserCtrl.size(larg, haut);
            oxUserCtrl.Invalidate();
        }

        protected virtual void Dispose(Boolean disposing)
        {
            if (disposing && oxUserCtrl != null)
                oxUserCtrl.Dispose();
        }

        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
}
