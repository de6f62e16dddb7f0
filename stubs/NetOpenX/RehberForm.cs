// Stand-in for the ERP client library's lookup dialogs (stock and configuration code): a plain
// list with OK and Cancel; the first column holds the code that is returned.
//
// Unattended use: when the environment variable NETOPENX_REHBER_SECIM is set (codes separated by
// ';'), the dialog, once shown, selects the first row whose code is one of them and closes with OK,
// or closes with Cancel when none matches. Only this stand-in reads it; it lets the tests answer the
// dialogs that the bridge process shows.
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace NetOpenX
{
    public class RehberForm : Form
    {
        private readonly DataGridView fGrid;

        public RehberForm(string pBaslik, DataTable pTablo)
        {
            Text = pBaslik;
            Width = 500;
            Height = 400;
            StartPosition = FormStartPosition.CenterScreen;

            fGrid = new DataGridView();
            fGrid.Dock = DockStyle.Fill;
            fGrid.ReadOnly = true;
            fGrid.AllowUserToAddRows = false;
            fGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            fGrid.MultiSelect = false;
            fGrid.DataSource = pTablo;
            fGrid.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) DialogResult = DialogResult.OK; };

            Button lTamam = new Button() { Text = "Tamam", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            Button lIptal = new Button() { Text = "İptal", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            Panel lAlt = new Panel() { Dock = DockStyle.Bottom, Height = 30 };
            lAlt.Controls.Add(lTamam);
            lAlt.Controls.Add(lIptal);
            AcceptButton = lTamam;
            CancelButton = lIptal;

            Controls.Add(fGrid);
            Controls.Add(lAlt);
            Shown += RehberForm_Shown;
        }

        /// <summary>
        /// The code in the first column of the selected row, or "" when nothing is selected.
        /// </summary>
        public string SecilenKod
        {
            get
            {
                DataGridViewRow lSatir = fGrid.CurrentRow;
                return lSatir == null ? "" : Convert.ToString(lSatir.Cells[0].Value);
            }
        }

        public static string Sec(string pBaslik, DataTable pTablo)
        {
            using (RehberForm lForm = new RehberForm(pBaslik, pTablo))
            {
                return lForm.ShowDialog() == DialogResult.OK ? lForm.SecilenKod : "";
            }
        }

        private void RehberForm_Shown(object sender, EventArgs e)
        {
            string lSecim = Environment.GetEnvironmentVariable("NETOPENX_REHBER_SECIM");
            if (string.IsNullOrEmpty(lSecim))
                return;
            string[] lKodlar = lSecim.Split(';');
            DataGridViewRow lSatir = fGrid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => lKodlar.Contains(Convert.ToString(r.Cells[0].Value)));
            if (lSatir != null)
            {
                fGrid.CurrentCell = lSatir.Cells[0];
                DialogResult = DialogResult.OK;
            }
            else
                DialogResult = DialogResult.Cancel;
        }
    }
}
