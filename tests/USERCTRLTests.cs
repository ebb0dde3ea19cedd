/*
 * xUnit tests drive USERCTRL against a test Composant placed in a panel of a shown Hote form. For
 * each test, the constructor creates the component from its assembly and type names and reaches it
 * through the static Dernier. Dispose then frees the control before the form. Hote records the
 * last key-down the form receives, so the Tab test can see which keys the component hands up to
 * its host.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace TorraNex.Tests
{
    public class Composant : ValriTix
    {
        /// <summary>
        /// overwritten by every constructor, so each fixture reaches the instance USERCTRL built
        /// from the type name.
        /// </summary>
        public static Composant Dernier;
        public TextBox Nom = new TextBox(), Prenom = new TextBox();
        public string Proprietes;

        public Composant(IntPtr hwndParent) : base(hwndParent)
        {
            Dernier = this;
            Prenom.Left = 100;
            Controls.AddRange(new Control[] { Nom, Prenom });
        }

        public override string GetValue()
        {
            return Nom.Text + ";" + Prenom.Text;
        }

        public override void SetValue(string sValue)
        {
            string[] parts = sValue.Split(';');
            Nom.Text = parts[0];
            Prenom.Text = parts[1];
        }

        public override void SetProperties(string xmlProperties)
        {
            Proprietes = xmlProperties;
        }

        public bool Touche(Keys touche)
        {
            // builds a WM_KEYDOWN for the focused child and runs it through ProcessKeyPreview,
            // returning whether the key was handled there.
            Message m = Message.Create(ActiveControl.Handle, 0x100, (IntPtr)touche, IntPtr.Zero);
            return ProcessKeyPreview(ref m);
        }
    }

    public class Hote : Form
    {
        public Keys Recue;

        protected override void WndProc(ref Message m)
        {
            // stores the key code of each WM_KEYDOWN reaching the form before normal processing.
            if (m.Msg == 0x100)
                Recue = (Keys)(int)m.WParam;
            base.WndProc(ref m);
        }
    }

    public class USERCTRLTests : IDisposable
    {
        Hote hote = new Hote();
        Panel fenetre = new Panel();
        USERCTRL ctrl = new USERCTRL();
        Composant composant;

        public USERCTRLTests()
        {
            hote.Controls.Add(fenetre);
            hote.Show();
            // the panel handle plays the window of Faire, and 200 by 30 must become the
            // component's size.
            ctrl.CreateUserControl(fenetre.Handle, 200, 30, "TorraNex.Tests", "TorraNex.Tests.Composant");
            composant = Composant.Dernier;
        }

        public void Dispose()
        {
            ctrl.Dispose();
            hote.Dispose();
        }

        [Fact]
        public void CreateUserControl_PlaceLeComposantDansLaFenetreDeFaire()
        {
            Assert.Equal(fenetre.Handle, UnsafeMethods.GetParent(composant.Handle));
            // _HwndParent must be the form, while the Win32 parent checked above is the panel.
            Assert.Equal(hote.Handle, composant._HwndParent);
            Assert.Equal(new Size(200, 30), composant.Size);
            // an unknown type name surfaces as an InvalidCastException carrying this message.
            Exception e = Assert.Throws<InvalidCastException>(() => new USERCTRL().CreateUserControl(fenetre.Handle, 1, 1, "TorraNex.Tests", "Absente"));
            Assert.Equal("La classe Absente est introuvable ou elle n'a pas le bon constructeur", e.Message);
        }

        [Fact]
        public void Valeur_PasseParLeComposant()
        {
            ctrl.Valeur = "Dupont;Jean";
            Assert.Equal("Dupont;Jean", ctrl.Valeur);
        }

        [Fact]
        public void SetProperties_DonneLeXmlAuComposant()
        {
            ctrl.SetProperties("<p a=\"1\"/>");
            Assert.Equal("<p a=\"1\"/>", composant.Proprietes);
        }

        [Fact]
        public void SetFocus_DonneLeFocusAuComposant()
        {
            ctrl.SetFocus();
            Assert.True(composant.ContainsFocus);
        }

        [Fact]
        public void SizeEtDraw_DimensionnentLeComposant()
        {
            ctrl.size(300, 40);
            Assert.Equal(new Size(300, 40), composant.Size);
            ctrl.draw(120, 20);
            Assert.Equal(new Size(120, 20), composant.Size);
        }

        [Fact]
        public void Dispose_LibereLeComposant()
        {
            ctrl.Dispose();
            Assert.True(composant.IsDisposed);
            // a USERCTRL that never created a component must still dispose without throwing.
            new USERCTRL().Dispose();
        }

        [Fact]
        public void Tab_PasseAuChampSuivantPuisAFaire()
        {
            composant.ActiveControl = composant.Nom;
            // from Nom, Tab is handled and moves focus to Prenom. From Prenom, the last field, Tab
            // is not handled: it reaches the form and focus wraps back to Nom. A plain A is
            // neither handled nor passed up.
            Assert.True(composant.Touche(Keys.Tab));
            Assert.Same(composant.Prenom, composant.ActiveControl);
            Assert.False(composant.Touche(Keys.Tab));
            Assert.Equal(Keys.Tab, hote.Recue);
            Assert.Same(composant.Nom, composant.ActiveControl);
            hote.Recue = Keys.None;
            Assert.False(composant.Touche(Keys.A));
            Assert.Equal(Keys.None, hote.Recue);
            Assert.Same(composant.Nom, composant.ActiveControl);
        }
    }
}
