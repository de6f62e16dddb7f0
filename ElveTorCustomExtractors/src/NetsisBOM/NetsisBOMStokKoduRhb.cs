/*
 * Builds a string DataTable from the JSON rows and binds it to a read-only, single-row-select
 * grid. Choosing a row copies its code and name columns into SelectedKod and SelectedAdi and
 * closes the form with OK. Vazgeç or Esc closes it with Cancel through the button's DialogResult
 * alone, leaving both values empty. Callers read the two properties after ShowDialog returns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;

namespace ElveTor.CustomExtractors.NetsisBOM
{
    /// <summary>
    /// Modal lookup grid over the rows it is given. A double click or "Tamam" chooses the current
    /// row; SelectedKod and SelectedAdi stay empty when nothing is chosen. Stock mode reads
    /// STOK_KODU / STOK_ADI, configuration-code mode YAPKOD / YAPACIK.
    /// </summary>
    public class NetsisBOMStokKoduRhb : Form
    {
        private readonly DataGridView fGrid;
        private readonly string fKodAlani;
        private readonly string fAdiAlani;

        public NetsisBOMStokKoduRhb(List<JObject> pRows, bool pYapKodMode)
        {
            // Sec indexes the bound row by these names, so the rows must contain both columns or
            // choosing a row throws.
            fKodAlani = pYapKodMode ? "YAPKOD" : "STOK_KODU";
            fAdiAlani = pYapKodMode ? "YAPACIK" : "STOK_ADI";
            SelectedKod = string.Empty;
            SelectedAdi = string.Empty;

            Text = pYapKodMode ? "Yapılandırma Kodu Rehberi" : "Stok Kodu Rehberi";
            StartPosition = FormStartPosition.CenterParent;
            Width = 640;
            Height = 420;
            MinimizeBox = false;
            ShowInTaskbar = false;

            DataTable lTablo = new DataTable();
            // Columns are the union of property names in the order they first appear. A row
            // missing a column leaves that cell DBNull, which Sec's ToString turns into "".
            foreach (JObject lRow in pRows)
            {
                DataRow lDataRow = lTablo.NewRow();
                foreach (JProperty lAlan in lRow.Properties())
                {
                    // A name seen in an earlier row reuses its column, so adding it again cannot
                    // raise a duplicate-column error.
                    if (!lTablo.Columns.Contains(lAlan.Name))
                        lTablo.Columns.Add(lAlan.Name, typeof(string));
                    // Every value is stored as text, so numbers arrive as their string form.
                    lDataRow[lAlan.Name] = lAlan.Value.ToString();
                }
                lTablo.Rows.Add(lDataRow);
            }

            fGrid = new DataGridView();
            fGrid.Dock = DockStyle.Fill;
            fGrid.ReadOnly = true;
            fGrid.AllowUserToAddRows = false;
            fGrid.AllowUserToDeleteRows = false;
            fGrid.MultiSelect = false;
            fGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            fGrid.RowHeadersVisible = false;
            fGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            fGrid.DataSource = lTablo;
            fGrid.CellDoubleClick += GridCellDoubleClick;

            Button lBtnTamam = new Button();
            lBtnTamam.Text = "Tamam";
            lBtnTamam.Dock = DockStyle.Right;
            lBtnTamam.Click += BtnTamamClick;

            Button lBtnVazgec = new Button();
            lBtnVazgec.Text = "Vazgeç";
            lBtnVazgec.Dock = DockStyle.Right;
            lBtnVazgec.DialogResult = DialogResult.Cancel;

            Panel lPnlAlt = new Panel();
            lPnlAlt.Dock = DockStyle.Bottom;
            lPnlAlt.Height = 30;
            lPnlAlt.Controls.Add(lBtnTamam);
            lPnlAlt.Controls.Add(lBtnVazgec);

            Controls.Add(fGrid);
            Controls.Add(lPnlAlt);
            // Enter runs the same path as the Tamam click, and Esc acts as Vazgeç.
            AcceptButton = lBtnTamam;
            CancelButton = lBtnVazgec;
        }

        public string SelectedKod { get; private set; }

        public string SelectedAdi { get; private set; }

        private void GridCellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A header double click has RowIndex -1 and is ignored, so only a data row chooses.
            if (e.RowIndex >= 0)
                Sec();
        }

        private void BtnTamamClick(object sender, EventArgs e)
        {
            Sec();
        }

        private void Sec()
        {
            // On an empty grid CurrentRow is null; Sec then returns and the form stays open with
            // nothing chosen.
            DataRowView lSatir = fGrid.CurrentRow?.DataBoundItem as DataRowView;
            if (lSatir == null)
                return;

            SelectedKod = lSatir[fKodAlani].ToString();
            SelectedAdi = lSatir[fAdiAlani].ToString();
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
