/*
 * a two-field name editor built on ValriTix: GetValue joins the surname and first-name boxes with
 * a semicolon, and SetValue splits such a string back into the two boxes.
 */
using System;
using System.Windows.Forms;
using TorraNex;

namespace Exemple
{
    /// <summary>
    /// composant d'exemple : un nom et un prénom côte à côte
    /// </summary>
    public class Composant : ValriTix
    {
        private TextBox Nom = new TextBox();
        private TextBox Prenom = new TextBox();

        public Composant(IntPtr hwndParent) : base(hwndParent)
        {
            Prenom.Left = 110;
            Controls.Add(Nom);
            Controls.Add(Prenom);
        }

        public override string GetValue()
        {
            return Nom.Text + ";" + Prenom.Text;
        }

        public override void SetValue(string sValue)
        {
            string[] valeurs = sValue.Split(';');
            Nom.Text = valeurs[0];
            // a value with no semicolon, such as "Dupont", leaves the first-name box empty instead
            // of reading past the array.
            Prenom.Text = valeurs.Length > 1 ? valeurs[1] : "";
        }
    }
}
