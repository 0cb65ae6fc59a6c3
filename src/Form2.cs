/*
 * Builds a Windows Forms window split into an input column and a drawing panel, and routes each
 * button either to the panel or to OffsetPathMainClass.Elaborate. Each offset handler works the
 * same way. It parses its text boxes, clamps bad values and writes the corrected value back, then
 * takes the last input profile from the panel. It then clears both result lists, times the call
 * with Environment.TickCount and repaints. A 500 ms timer drives a demo that calls these same
 * handlers in a fixed four-step order, and errors raised by them go to ShowError, which stops that
 * timer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace OffsetPath
{
    /// <summary>
    /// Main window: left panel holds the inputs, right panel hosts panelCustom1, which draws and
    /// stores the profiles. The offset handlers read the last input profile from panelCustom1 and write
    /// results back into its lists.
    /// </summary>
    public class Form2 : Form
    {
        /// <summary>
        /// Step counter for the demo timer. Only myTimer_Tick increments it and nothing resets it,
        /// so a restarted demo continues from the step after the last one run.
        /// </summary>
        int ConteggioSimulazione = 0;
        /// <summary>
        /// Owns the timer, which is created with this container, so Dispose below releases the
        /// timer together with the form.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.CheckBox chkGenera;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.TextBox txbMig;
        private System.Windows.Forms.TextBox txbInfo;
        private System.Windows.Forms.Button btnSalva;
        private System.Windows.Forms.Button btnCarica;
        private System.Windows.Forms.Button btnPlaySimulation;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnDimezza;
        private System.Windows.Forms.Button btnRaddoppio;
        private System.Windows.Forms.TextBox txbNumIterazioni;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.TextBox txbNumeroLivelli;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Button btnGeneraSol;
        private System.Windows.Forms.GroupBox grpProfilo;
        private System.Windows.Forms.Label lblNumPerArco;
        private System.Windows.Forms.TextBox txbCordX;
        private System.Windows.Forms.Button btnGeneraRandom;
        private System.Windows.Forms.Label lblAnimazione;
        private System.Windows.Forms.Label lblIstruzioni;
        private System.Windows.Forms.Button btnGeneraPasso;
        private PanelCustom panelCustom1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.Timer myTimer;
        private System.Windows.Forms.OpenFileDialog openFileDialog2;
        private System.Windows.Forms.SaveFileDialog saveFileDialog2;
        private System.Windows.Forms.Button btnZoom;
        private System.Windows.Forms.Button btnMinusZoom;
        private System.Windows.Forms.Button btnResetZoom;
        public Form2()
        {
            InitializeComponent();
            // Wheel events raised on the form are forwarded to the panel's zoom handler.
            MouseWheel += panelCustom1.ZoomWithWheel;
            // The checkbox handler is already attached at this point, so this assignment raises
            // CheckedChanged when the value changes and passes the same state back to SetGriglia.
            chkGenera.Checked = panelCustom1.IsGrigiaAbilited();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Shows the message of an exception caught by a handler. For the listed exception types it
        /// then opens the save dialog, so the current profiles can be written to a file. Any other
        /// type, such as a FormatException, only shows the message.
        /// </summary>
        private void  ShowError(Exception Ecc)
        {
            // Any error stops the demo cycle first, so a failing step is not repeated every 500 ms
            // while the dialogs below are open.
            myTimer.Stop();
             // Enabled is false after Stop, so this always restores the start label.
             btnPlaySimulation.Text = myTimer.Enabled ? "Stop" : "Avvia Anim.";
            MessageBox.Show("Attenzione:" + Ecc.Message);
            if ( Ecc is CustomException ||
                    Ecc is NullReferenceException ||
                    Ecc is OutOfMemoryException ||
                    Ecc is StackOverflowException ||
                    Ecc is InvalidOperationException ||
                    Ecc is InvalidCastException)
            {
                // Null arguments are fine here because btnSalva_Click never reads sender or e.
                btnSalva_Click(null, null);
            }
        }
        /// <summary>
        /// Creates every control and puts the zoom, file and parameter controls in the left panel
        /// of splitContainer1 and the drawing panel in the right one. It also wires the Click,
        /// CheckedChanged and Tick handlers. Layout is suspended at the start and resumed at the
        /// end, so all the property changes are applied in one pass. The default texts are radius
        /// 10, levels 1, iterations 5, angle -15 and count 1000.
        /// </summary>
        private void  InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form2));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.chkGenera = new System.Windows.Forms.CheckBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.txbMig = new System.Windows.Forms.TextBox();
            this.txbInfo = new System.Windows.Forms.TextBox();
            this.btnSalva = new System.Windows.Forms.Button();
            this.btnCarica = new System.Windows.Forms.Button();
            this.btnPlaySimulation = new System.Windows.Forms.Button();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.btnDimezza = new System.Windows.Forms.Button();
            this.btnRaddoppio = new System.Windows.Forms.Button();
            this.txbNumIterazioni = new System.Windows.Forms.TextBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.txbNumeroLivelli = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.btnGeneraSol = new System.Windows.Forms.Button();
            this.grpProfilo = new System.Windows.Forms.GroupBox();
            this.lblNumPerArco = new System.Windows.Forms.Label();
            this.txbCordX = new System.Windows.Forms.TextBox();
            this.btnGeneraRandom = new System.Windows.Forms.Button();
            this.lblAnimazione = new System.Windows.Forms.Label();
            this.lblIstruzioni = new System.Windows.Forms.Label();
            this.btnGeneraPasso = new System.Windows.Forms.Button();
            this.panelCustom1 = new OffsetPath.PanelCustom();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.myTimer = new System.Windows.Forms.Timer(this.components);
            this.openFileDialog2 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog2 = new System.Windows.Forms.SaveFileDialog();
            this.btnResetZoom = new System.Windows.Forms.Button();
            this.btnZoom = new System.Windows.Forms.Button();
            this.btnMinusZoom = new System.Windows.Forms.Button();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.grpProfilo.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.btnZoom);
            this.splitContainer1.Panel1.Controls.Add(this.btnMinusZoom);
            this.splitContainer1.Panel1.Controls.Add(this.btnResetZoom);
            this.splitContainer1.Panel1.Controls.Add(this.chkGenera);
            this.splitContainer1.Panel1.Controls.Add(this.groupBox5);
            this.splitContainer1.Panel1.Controls.Add(this.txbInfo);
            this.splitContainer1.Panel1.Controls.Add(this.btnSalva);
            this.splitContainer1.Panel1.Controls.Add(this.btnCarica);
            this.splitContainer1.Panel1.Controls.Add(this.btnPlaySimulation);
            this.splitContainer1.Panel1.Controls.Add(this.groupBox4);
            this.splitContainer1.Panel1.Controls.Add(this.groupBox3);
            this.splitContainer1.Panel1.Controls.Add(this.grpProfilo);
            this.splitContainer1.Panel1.Controls.Add(this.lblAnimazione);
            this.splitContainer1.Panel1.Controls.Add(this.lblIstruzioni);
            this.splitContainer1.Panel1.Controls.Add(this.btnGeneraPasso);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.panelCustom1);
            this.splitContainer1.Size = new System.Drawing.Size(756, 761);
            this.splitContainer1.SplitterDistance = 164;
            this.splitContainer1.TabIndex = 0;
            // 
            // chkGenera
            // 
            this.chkGenera.AutoSize = true;
            this.chkGenera.Location = new System.Drawing.Point(91, 87);
            this.chkGenera.Name = "chkGenera";
            this.chkGenera.Size = new System.Drawing.Size(57, 21);
            this.chkGenera.TabIndex = 14;
            this.chkGenera.Text = "Grid";
            this.chkGenera.UseVisualStyleBackColor = true;
            this.chkGenera.CheckedChanged += new System.EventHandler(this.ChkGeneraClick);
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.txbMig);
            this.groupBox5.Location = new System.Drawing.Point(6, 204);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(157, 48);
            this.groupBox5.TabIndex = 13;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "max angolo intern (°)";
            // 
            // txbMig
            // 
            this.txbMig.Location = new System.Drawing.Point(11, 20);
            this.txbMig.Name = "txbMig";
            this.txbMig.Size = new System.Drawing.Size(66, 22);
            this.txbMig.TabIndex = 2;
            this.txbMig.Text = "-15";
            // 
            // txbInfo
            // 
            this.txbInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txbInfo.Location = new System.Drawing.Point(6, 502);
            this.txbInfo.Multiline = true;
            this.txbInfo.Name = "txbInfo";
            this.txbInfo.ReadOnly = true;
            this.txbInfo.Size = new System.Drawing.Size(159, 174);
            this.txbInfo.TabIndex = 11;
            this.txbInfo.Text = resources.GetString("txbInfo.Text");
            // 
            // btnSalva
            // 
            this.btnSalva.Location = new System.Drawing.Point(85, 11);
            this.btnSalva.Name = "btnSalva";
            this.btnSalva.Size = new System.Drawing.Size(73, 23);
            this.btnSalva.TabIndex = 2;
            this.btnSalva.Text = "Salva Su File";
            this.btnSalva.UseVisualStyleBackColor = true;
            this.btnSalva.Click += new System.EventHandler(this.btnSalva_Click);
            // 
            // btnCarica
            // 
            this.btnCarica.Location = new System.Drawing.Point(6, 11);
            this.btnCarica.Name = "btnCarica";
            this.btnCarica.Size = new System.Drawing.Size(73, 23);
            this.btnCarica.TabIndex = 2;
            this.btnCarica.Text = "Carica Profilo";
            this.btnCarica.UseVisualStyleBackColor = true;
            this.btnCarica.Click += new System.EventHandler(this.btnCarica_Click);
            // 
            // btnPlaySimulation
            // 
            this.btnPlaySimulation.Location = new System.Drawing.Point(10, 466);
            this.btnPlaySimulation.Name = "btnPlaySimulation";
            this.btnPlaySimulation.Size = new System.Drawing.Size(140, 30);
            this.btnPlaySimulation.TabIndex = 7;
            this.btnPlaySimulation.Text = "Avvia Anim.";
            this.btnPlaySimulation.UseVisualStyleBackColor = true;
            this.btnPlaySimulation.Click += new System.EventHandler(this.btnPlaySimulation_Click);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.label3);
            this.groupBox4.Controls.Add(this.btnDimezza);
            this.groupBox4.Controls.Add(this.btnRaddoppio);
            this.groupBox4.Controls.Add(this.txbNumIterazioni);
            this.groupBox4.Location = new System.Drawing.Point(3, 358);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(158, 102);
            this.groupBox4.TabIndex = 6;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Num. Iterazioni";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 24);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(86, 17);
            this.label3.TabIndex = 0;
            this.label3.Text = "Num<-Num /";
            // 
            // btnDimezza
            // 
            this.btnDimezza.Location = new System.Drawing.Point(7, 74);
            this.btnDimezza.Name = "btnDimezza";
            this.btnDimezza.Size = new System.Drawing.Size(142, 23);
            this.btnDimezza.TabIndex = 3;
            this.btnDimezza.Text = "Dimezza";
            this.btnDimezza.UseVisualStyleBackColor = true;
            this.btnDimezza.Click += new System.EventHandler(this.btnDimezza_Click);
            // 
            // btnRaddoppio
            // 
            this.btnRaddoppio.Location = new System.Drawing.Point(7, 48);
            this.btnRaddoppio.Name = "btnRaddoppio";
            this.btnRaddoppio.Size = new System.Drawing.Size(142, 23);
            this.btnRaddoppio.TabIndex = 2;
            this.btnRaddoppio.Text = "Raddoppia";
            this.btnRaddoppio.UseVisualStyleBackColor = true;
            this.btnRaddoppio.Click += new System.EventHandler(this.btnRaddoppio_Click);
            // 
            // txbNumIterazioni
            // 
            this.txbNumIterazioni.Location = new System.Drawing.Point(98, 21);
            this.txbNumIterazioni.Name = "txbNumIterazioni";
            this.txbNumIterazioni.Size = new System.Drawing.Size(51, 22);
            this.txbNumIterazioni.TabIndex = 1;
            this.txbNumIterazioni.Text = "5";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.txbNumeroLivelli);
            this.groupBox3.Controls.Add(this.label2);
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Controls.Add(this.textBox1);
            this.groupBox3.Controls.Add(this.btnGeneraSol);
            this.groupBox3.Location = new System.Drawing.Point(3, 255);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(158, 97);
            this.groupBox3.TabIndex = 5;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Genera Sol.";
            // 
            // txbNumeroLivelli
            // 
            this.txbNumeroLivelli.Location = new System.Drawing.Point(88, 44);
            this.txbNumeroLivelli.Name = "txbNumeroLivelli";
            this.txbNumeroLivelli.Size = new System.Drawing.Size(54, 22);
            this.txbNumeroLivelli.TabIndex = 3;
            this.txbNumeroLivelli.Text = "1";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 44);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(50, 17);
            this.label2.TabIndex = 2;
            this.label2.Text = "Num Lev.";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(67, 17);
            this.label1.TabIndex = 0;
            this.label1.Text = "Raggio (mm)";
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(88, 19);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(54, 22);
            this.textBox1.TabIndex = 1;
            this.textBox1.Text = "10";
            // 
            // btnGeneraSol
            // 
            this.btnGeneraSol.Location = new System.Drawing.Point(7, 71);
            this.btnGeneraSol.Name = "btnGeneraSol";
            this.btnGeneraSol.Size = new System.Drawing.Size(143, 23);
            this.btnGeneraSol.TabIndex = 4;
            this.btnGeneraSol.Text = "Genera Sol.";
            this.btnGeneraSol.UseVisualStyleBackColor = true;
            this.btnGeneraSol.Click += new System.EventHandler(this.btnGeneraSol_Click);
            // 
            // grpProfilo
            // 
            this.grpProfilo.Controls.Add(this.lblNumPerArco);
            this.grpProfilo.Controls.Add(this.txbCordX);
            this.grpProfilo.Controls.Add(this.btnGeneraRandom);
            this.grpProfilo.Location = new System.Drawing.Point(3, 114);
            this.grpProfilo.Name = "grpProfilo";
            this.grpProfilo.Size = new System.Drawing.Size(159, 84);
            this.grpProfilo.TabIndex = 4;
            this.grpProfilo.TabStop = false;
            this.grpProfilo.Text = "Profilo Cosine";
            // 
            // lblNumPerArco
            // 
            this.lblNumPerArco.AutoSize = true;
            this.lblNumPerArco.Location = new System.Drawing.Point(8, 26);
            this.lblNumPerArco.Name = "lblNumPerArco";
            this.lblNumPerArco.Size = new System.Drawing.Size(69, 17);
            this.lblNumPerArco.TabIndex = 0;
            this.lblNumPerArco.Text = "Num / Quarto";
            // 
            // txbCordX
            // 
            this.txbCordX.Location = new System.Drawing.Point(88, 25);
            this.txbCordX.Name = "txbCordX";
            this.txbCordX.Size = new System.Drawing.Size(54, 22);
            this.txbCordX.TabIndex = 1;
            this.txbCordX.Text = "1000";
            // 
            // btnGeneraRandom
            // 
            this.btnGeneraRandom.Location = new System.Drawing.Point(7, 53);
            this.btnGeneraRandom.Name = "btnGeneraRandom";
            this.btnGeneraRandom.Size = new System.Drawing.Size(143, 23);
            this.btnGeneraRandom.TabIndex = 2;
            this.btnGeneraRandom.Text = "Genera Cosine";
            this.btnGeneraRandom.UseVisualStyleBackColor = true;
            this.btnGeneraRandom.Click += new System.EventHandler(this.btnGeneraRandom_Click);
            // 
            // lblAnimazione
            // 
            this.lblAnimazione.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblAnimazione.AutoSize = true;
            this.lblAnimazione.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblAnimazione.Location = new System.Drawing.Point(3, 724);
            this.lblAnimazione.Name = "lblAnimazione";
            this.lblAnimazione.Size = new System.Drawing.Size(175, 17);
            this.lblAnimazione.TabIndex = 10;
            this.lblAnimazione.Text = "www.offset-demo.example";
            this.lblAnimazione.Click += new System.EventHandler(this.lblAnimazione_Click);
            // 
            // lblIstruzioni
            // 
            this.lblIstruzioni.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblIstruzioni.AutoSize = true;
            this.lblIstruzioni.Location = new System.Drawing.Point(3, 670);
            this.lblIstruzioni.Name = "lblIstruzioni";
            this.lblIstruzioni.Size = new System.Drawing.Size(142, 51);
            this.lblIstruzioni.TabIndex = 9;
            this.lblIstruzioni.Text = "Ctrl+clic per gestire \r\ni nodi dei profili\r\nAlt+clic per eliminare\r\nArco";
            // 
            // btnGeneraPasso
            // 
            this.btnGeneraPasso.Location = new System.Drawing.Point(5, 60);
            this.btnGeneraPasso.Name = "btnGeneraPasso";
            this.btnGeneraPasso.Size = new System.Drawing.Size(73, 23);
            this.btnGeneraPasso.TabIndex = 3;
            this.btnGeneraPasso.Text = "btnGeneraPasso";
            this.btnGeneraPasso.UseVisualStyleBackColor = true;
            this.btnGeneraPasso.Click += new System.EventHandler(this.btnGeneraPasso_Click);
            // 
            // panelCustom1
            // 
            this.panelCustom1.RefreshView(false);
            this.panelCustom1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelCustom1.SetGriglia(true);
            this.panelCustom1.Location = new System.Drawing.Point(0, 0);
            this.panelCustom1.Name = "panelCustom1";
            this.panelCustom1.Size = new System.Drawing.Size(586, 759);
            this.panelCustom1.TabIndex = 0;
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.DefaultExt = "opn";
            this.saveFileDialog1.Filter = "OffsetPath 2010|*.opn|Tutti i file|*.*";
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.DefaultExt = "opn";
            this.openFileDialog1.Filter = "OffsetPath 2010|*.opn|Tutti i file|*.*";
            // 
            // myTimer
            // 
            this.myTimer.Interval = 500;
            this.myTimer.Tick += new System.EventHandler(this.myTimer_Tick);
            // 
            // openFileDialog2
            // 
            this.openFileDialog2.DefaultExt = "gms";
            this.openFileDialog2.Filter = "GMS 2010|*.gms|Tutti i file|*.*";
            // 
            // saveFileDialog2
            // 
            this.saveFileDialog2.DefaultExt = "opn";
            this.saveFileDialog2.Filter = "GMS 2010|*.gms|Tutti i file|*.*";
            // 
            // btnResetZoom
            // 
            this.btnResetZoom.Location = new System.Drawing.Point(85, 60);
            this.btnResetZoom.Name = "btnResetZoom";
            this.btnResetZoom.Size = new System.Drawing.Size(73, 23);
            this.btnResetZoom.TabIndex = 19;
            this.btnResetZoom.Text = "Reset Zoom";
            this.btnResetZoom.UseVisualStyleBackColor = true;
            this.btnResetZoom.Click += new System.EventHandler(this.ArcInputButton);
            // 
            // btnZoom
            // 
            this.btnZoom.Location = new System.Drawing.Point(6, 36);
            this.btnZoom.Name = "btnZoom";
            this.btnZoom.Size = new System.Drawing.Size(73, 23);
            this.btnZoom.TabIndex = 21;
            this.btnZoom.Text = "+ Zoom";
            this.btnZoom.UseVisualStyleBackColor = true;
            this.btnZoom.Click += new System.EventHandler(this.btnZoom_Click);
            // 
            // btnMinusZoom
            // 
            this.btnMinusZoom.Location = new System.Drawing.Point(85, 36);
            this.btnMinusZoom.Name = "btnMinusZoom";
            this.btnMinusZoom.Size = new System.Drawing.Size(73, 23);
            this.btnMinusZoom.TabIndex = 20;
            this.btnMinusZoom.Text = "- Zoom";
            this.btnMinusZoom.UseVisualStyleBackColor = true;
            this.btnMinusZoom.Click += new System.EventHandler(this.btnMinusZoom_Click);
            // 
            // Form2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(756, 761);
            this.Controls.Add(this.splitContainer1);
            this.Name = "Form2";
            this.Text = "OffsetPath © 2010-2011 Marco Rossi";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.grpProfilo.ResumeLayout(false);
            this.grpProfilo.PerformLayout();
            this.ResumeLayout(false);
        }
        /// <summary>
        /// Bound to the Reset Zoom button, it passes true to RefreshView, whereas
        /// InitializeComponent passes false while setting up the panel.
        /// </summary>
        private void  ArcInputButton(object sender, EventArgs e)
        {
            panelCustom1.RefreshView(true);
        }
        private void  btnMinusZoom_Click(object sender, EventArgs e)
        {
            // Runs only while GetInputCount() is positive, so the value passed never drops below zero.
            if(panelCustom1.GetInputCount() > 0)
            {
                // With three input profiles this zooms to index 2, while the + Zoom handler below
                // always uses index 0.
                panelCustom1.ZoomToProfile( panelCustom1.GetInputCount() - 1);
            }
        }
        private void  btnZoom_Click(object sender, EventArgs e)
        {
            if (panelCustom1.GetInputCount() > 0)
            {
                panelCustom1.ZoomToProfile(0);
            }
        }
        private void  ChkGeneraClick(object sender, EventArgs e)
        {
            // Mirrors the Grid checkbox into the panel on every change, including the change the
            // constructor can trigger.
            panelCustom1.SetGriglia(chkGenera.Checked);
        }
        private void  btnSalva_Click(object sender, EventArgs e)
        {
            // Nothing is offered for saving while GetInputCount() is zero. ShowError relies on this,
            // because it calls this handler with null arguments.
            if (panelCustom1.GetInputCount() != 0)
            {
                // Clearing FileName keeps the dialog from proposing the previously chosen name.
                saveFileDialog2.FileName = string.Empty;
                if (saveFileDialog2.ShowDialog() == DialogResult.OK)
                {
                    panelCustom1.SaveProfiles(saveFileDialog2.FileName);
                }
            }
        }
        /// <summary>
        /// Unlike saving, loading runs even when the panel holds no profiles. A failure in
        /// LoadProfiles goes through ShowError, which for some exception types offers to save
        /// whatever the panel still holds.
        /// </summary>
        private void  btnCarica_Click(object sender, EventArgs e)
        {
            openFileDialog2.FileName = string.Empty;
            if (openFileDialog2.ShowDialog() == DialogResult.OK)
            {
                try { panelCustom1.LoadProfiles(openFileDialog2.FileName); }
                catch (Exception Ecc) { ShowError(Ecc); }
            }
        }
        private void  myTimer_Tick(object sender, EventArgs e)
        {
            // Four-step cycle, starting from 0: ellipse ("Genera Cosine"), solution, doubling step,
            // halving step. Example: counts 4, 5, 6 and 7 run the same steps as 0, 1, 2 and 3.
            if (ConteggioSimulazione % 4 == 1) btnGeneraSol_Click(null, null);
            else if (ConteggioSimulazione % 4 == 2) btnRaddoppio_Click(null, null);
            else if (ConteggioSimulazione % 4 == 3) btnDimezza_Click(null, null);
            else btnGeneraRandom_Click(null, null);
            // The counter is incremented after the step runs, so the immediate call from
            // btnPlaySimulation_Click runs step 0, the ellipse, on the very first start.
            ConteggioSimulazione++;
        }
        /// <summary>
        /// Toggles the timer and its label, then runs one step at once. This happens on stop as
        /// well as on start, so stopping also advances the cycle by one step.
        /// </summary>
        private void  btnPlaySimulation_Click(object sender, EventArgs e)
        {
            myTimer.Enabled = !myTimer.Enabled;
            btnPlaySimulation.Text = myTimer.Enabled ? "Stop" : "Avvia Anim.";
            myTimer_Tick(null, null);
        }
        /// <summary>
        /// Uses the iteration and angle inputs and lets Elaborate fill additionalPolygonList
        /// directly. finalPolygonList is cleared and left empty.
        /// </summary>
        private void  btnDimezza_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                double MigliaDelta;
                // If parsing fails, TryParse sets the value to 0. The clamp below then turns it
                // into 1.
                double.TryParse(txbNumIterazioni.Text, out MigliaDelta);
                // Values strictly between -1 and 1 are pushed out by sign, and the box then shows
                // the new value. For example, -0.5 becomes -1, 0.4 becomes 1 and 0 becomes 1.
                if (Math.Abs(MigliaDelta) < 1)
                {
                    MigliaDelta = MigliaDelta < 0 ? -1 : 1;
                    txbNumIterazioni.Text = MigliaDelta.ToString();
                }

                // A failed parse gives 0, which is within range and so stays as 0°.
                double AngoloMassimoRadiantiCurvatura;
                double.TryParse(txbMig.Text, out AngoloMassimoRadiantiCurvatura);
                // The default text "-15" fails this check, so it becomes 15 and the box is
                // rewritten. A value of exactly 90 is kept.
                if (AngoloMassimoRadiantiCurvatura < 0 || AngoloMassimoRadiantiCurvatura > 90)
                {
                    AngoloMassimoRadiantiCurvatura = 15; txbMig.Text = AngoloMassimoRadiantiCurvatura.ToString();
                }
                // The variable holds degrees up to this line and radians after it; for example,
                // 15° gives about 0.2618.
                AngoloMassimoRadiantiCurvatura = Math.PI / 180 * AngoloMassimoRadiantiCurvatura;

                if (panelCustom1.GetInputCount() != 0)
                {
                    PolygonalShape LastPolyInput = panelCustom1.GetInputProfile(panelCustom1.GetInputCount() - 1);
                    // Both result lists are emptied so nothing from an earlier run stays alongside
                    // the new results.
                    panelCustom1.finalPolygonList.Clear();
                    panelCustom1.additionalPolygonList.Clear();
                    // Collecting before TickCount is read keeps the collection of the cleared
                    // results out of the measured time.
                    GC.Collect();
                    int TempoPrimaSoluzione = Environment.TickCount;
                    OffsetPathMainClass.Elaborate(new ProfileWithHoles(LastPolyInput), MigliaDelta, AngoloMassimoRadiantiCurvatura, panelCustom1.additionalPolygonList);
                    // TickCount counts milliseconds, so the stored difference covers the Elaborate
                    // call alone. Invalidate then repaints with the new lists.
                    panelCustom1.timeTakenInMsecs = Environment.TickCount - TempoPrimaSoluzione;
                    panelCustom1.Invalidate();
                }
            }
            catch (Exception Ecc) { ShowError(Ecc); }
        }
        /// <summary>
        /// Handles input the same way as btnDimezza_Click, but calls the Elaborate overload that
        /// takes a Dictionary keyed by Linea.
        /// </summary>
        private void  btnRaddoppio_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                double MigliaDelta;
                double.TryParse(txbNumIterazioni.Text, out MigliaDelta);
                if (Math.Abs(MigliaDelta) < 1)
                {
                    MigliaDelta = MigliaDelta < 0 ? -1 : 1;
                    txbNumIterazioni.Text = MigliaDelta.ToString();
                }

                double AngoloMassimoRadiantiCurvatura;
                double.TryParse(txbMig.Text, out AngoloMassimoRadiantiCurvatura);
                if (AngoloMassimoRadiantiCurvatura < 0 || AngoloMassimoRadiantiCurvatura > 90)
                {
                    AngoloMassimoRadiantiCurvatura = 15; txbMig.Text = AngoloMassimoRadiantiCurvatura.ToString();
                }
                AngoloMassimoRadiantiCurvatura = Math.PI / 180 * AngoloMassimoRadiantiCurvatura;
                if (panelCustom1.GetInputCount() != 0)
                {
                    PolygonalShape LastPolyInput = panelCustom1.GetInputProfile(panelCustom1.GetInputCount() - 1);

                    panelCustom1.finalPolygonList.Clear();
                    panelCustom1.additionalPolygonList.Clear();
                    GC.Collect();
                    int TempoPrimaSoluzione = Environment.TickCount;
                    // This overload fills a dictionary of sections instead of the panel list. Each
                    // Profile inside is then wrapped as a ProfileWithHoles to be drawn.
                    Dictionary<Linea, IList<Profile>> Soluzioni = new Dictionary<Linea, IList<Profile>>();
                    OffsetPathMainClass.Elaborate(new ProfileWithHoles(LastPolyInput), MigliaDelta, AngoloMassimoRadiantiCurvatura, Soluzioni);
                    panelCustom1.timeTakenInMsecs = Environment.TickCount - TempoPrimaSoluzione;
                    // Timing has already ended, so copying the dictionary's profiles is not
                    // counted in timeTakenInMsecs. Keys are ignored, and each section's profiles
                    // are added in list order.
                    foreach (KeyValuePair<Linea, IList<Profile>> kvp in Soluzioni)
                    {
                        IList<Profile> SingleSection = kvp.Value;
                        for (int i = 0; i < SingleSection.Count; i++)
                        {
                            ProfileWithHoles newMPolygon = new ProfileWithHoles(SingleSection[i]);
                            panelCustom1.additionalPolygonList.Add(newMPolygon);
                        }
                    }

                    panelCustom1.Invalidate();
                }
            }
            catch (Exception Ecc) { ShowError(Ecc); }
        }

        private void  lblAnimazione_Click(object sender, System.EventArgs e)
        {
            // There is no try block here, so a failure to start the address shown on the label
            // propagates out of the click handler.
            System.Diagnostics.Process.Start("http://www.offset-demo.example");
        }
        /// <summary>
        /// Unlike the other two offset handlers, this one writes into finalPolygonList and passes
        /// an offset radius and a level count instead of the iteration count.
        /// </summary>
        private void  btnGeneraSol_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                double offsetDistance;
                // A failed parse gives a radius of 0.
                double.TryParse(textBox1.Text, out offsetDistance);

                double AngoloMassimoRadiantiCurvatura;
                double.TryParse(txbMig.Text, out AngoloMassimoRadiantiCurvatura);
                if (AngoloMassimoRadiantiCurvatura < 0 || AngoloMassimoRadiantiCurvatura > 90)
                {
                    AngoloMassimoRadiantiCurvatura = 15; txbMig.Text = AngoloMassimoRadiantiCurvatura.ToString();
                }
                AngoloMassimoRadiantiCurvatura = Math.PI / 180 * AngoloMassimoRadiantiCurvatura;

                int NumLivelli;
                int.TryParse(txbNumeroLivelli.Text, out NumLivelli);
                // Negative counts and failed parses both end as 0, and 0 is passed on unchanged.
                // The radius has no range check, so a zero or negative radius reaches Elaborate as
                // typed.
                if (NumLivelli < 0) { NumLivelli = 0; txbNumeroLivelli.Text = NumLivelli.ToString(); }

                if (panelCustom1.GetInputCount() != 0)
                {
                    PolygonalShape LastPolyInput = panelCustom1.GetInputProfile(panelCustom1.GetInputCount() - 1);

                    panelCustom1.finalPolygonList.Clear();
                    panelCustom1.additionalPolygonList.Clear();
                    GC.Collect();
                    int TempoPrimaSoluzione = Environment.TickCount;
                    OffsetPathMainClass.Elaborate(new ProfileWithHoles(LastPolyInput), offsetDistance, NumLivelli, AngoloMassimoRadiantiCurvatura, panelCustom1.finalPolygonList);
                    panelCustom1.timeTakenInMsecs = Environment.TickCount - TempoPrimaSoluzione;
                    panelCustom1.Invalidate();
                }
            }
            catch (Exception Ecc) { ShowError(Ecc); }
        }
        /// <summary>
        /// Builds a new ellipse inscribed in 90% of the panel and centred on the origin, then plots
        /// it on a cleared panel. This is step 0 of the demo.
        /// </summary>
        private void  btnGeneraRandom_Click(object sender, EventArgs e)
        {
            System.Drawing.Size windowsize = panelCustom1.Size;
            windowsize.Width = (int)(windowsize.Width * 0.9);
            windowsize.Height = (int)(windowsize.Height * 0.9);
            // For example, a 586×759 panel becomes 527×683 because the casts truncate. Integer
            // division also truncates, which gives corners (-263, -341) and (263, 341).
            BoundingBox rectangleToInscribeEllipse = new BoundingBox(-windowsize.Width / 2, -windowsize.Height / 2, windowsize.Width / 2, windowsize.Height / 2);
            Profile ellipse = new Profile();
            int segmentsPerQuarter;
            // A failed parse makes the count 0. That value is passed on for both count arguments.
            int.TryParse(txbCordX.Text, out segmentsPerQuarter);
            ellipse.SetEllipse(rectangleToInscribeEllipse, segmentsPerQuarter, segmentsPerQuarter);

            int NumeroArchiInput = 0;
            for (int i = 0; i < ellipse.GetListaLineaArco().Count; i++)
            {
                if (ellipse.IsArc(i)) NumeroArchiInput++;
            }
            // Existing profiles are cleared before plotting, so the ellipse is drawn on an empty
            // panel.
            panelCustom1.ClearProfiles();
            ProfileWithHoles mPolygon = new ProfileWithHoles(ellipse);
            panelCustom1.PlotPolygon(mPolygon);
        }
        /// <summary>
        /// Reads the .opn format through openFileDialog1 and ReadProfiles, and clears the panel
        /// only after a file is chosen. Unlike btnCarica_Click, it has no try block.
        /// </summary>
        private void  LoadFromFile(object sender, EventArgs e)
        {
            openFileDialog1.FileName = string.Empty;
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                panelCustom1.ClearProfiles();
                panelCustom1.ReadProfiles(openFileDialog1.FileName);
            }
        }
        private void  btnGeneraPasso_Click(object sender, EventArgs e)
        {
            // Removes all profiles, and Invalidate repaints the panel empty.
            panelCustom1.ClearProfiles();
            panelCustom1.Invalidate();
        }
        /// <summary>
        /// Writes the .opn format with WriteProfiles. Unlike btnSalva_Click, it does not check
        /// GetInputCount first.
        /// </summary>
        private void  SaveToFile(object sender, EventArgs e)
        {
            saveFileDialog1.FileName = string.Empty;
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                panelCustom1.WriteProfiles(saveFileDialog1.FileName);
            }
        }
    }
}
