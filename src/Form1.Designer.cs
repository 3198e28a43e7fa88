using System.ComponentModel;
using System.Windows.Forms;

namespace ConfiguracionFA
{
    partial class Form1
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfiguracionFA.Form1));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnAppFirma = new System.Windows.Forms.Button();
            this.chkInicioAuto = new System.Windows.Forms.CheckBox();
            this.lblAppFirma = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblError = new System.Windows.Forms.Label();
            this.bw = new System.ComponentModel.BackgroundWorker();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnDesinstalar = new System.Windows.Forms.Button();
            this.bwD = new System.ComponentModel.BackgroundWorker();
            this.btnCerrar = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnAppFirma);
            this.groupBox1.Controls.Add(this.lblAppFirma);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Location = new System.Drawing.Point(18, 16);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(493, 78);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Aplicación de firma";
            // 
            // btnAppFirma
            // 
            this.btnAppFirma.Location = new System.Drawing.Point(366, 24);
            this.btnAppFirma.Name = "btnAppFirma";
            this.btnAppFirma.Size = new System.Drawing.Size(109, 34);
            this.btnAppFirma.TabIndex = 3;
            this.btnAppFirma.Text = "Iniciar App";
            this.btnAppFirma.UseVisualStyleBackColor = false;
            this.btnAppFirma.Click += new System.EventHandler(this.btnAppFirma_Click);
            // 
            // chkInicioAuto
            // 
            this.chkInicioAuto.AutoSize = true;
            this.chkInicioAuto.Checked = true;
            this.chkInicioAuto.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkInicioAuto.Location = new System.Drawing.Point(9, 32);
            this.chkInicioAuto.Name = "chkInicioAuto";
            this.chkInicioAuto.Size = new System.Drawing.Size(179, 21);
            this.chkInicioAuto.TabIndex = 2;
            this.chkInicioAuto.Text = "Iniciar automáticamente";
            this.chkInicioAuto.UseVisualStyleBackColor = true;
            this.chkInicioAuto.CheckedChanged += new System.EventHandler(this.chkInicioAuto_CheckedChanged);
            // 
            // lblAppFirma
            // 
            this.lblAppFirma.AutoSize = true;
            this.lblAppFirma.ForeColor = System.Drawing.Color.MediumSeaGreen;
            this.lblAppFirma.Location = new System.Drawing.Point(72, 33);
            this.lblAppFirma.Name = "lblAppFirma";
            this.lblAppFirma.Size = new System.Drawing.Size(148, 17);
            this.lblAppFirma.TabIndex = 1;
            this.lblAppFirma.Text = "Preparado para firmar";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(10, 33);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(56, 17);
            this.label2.TabIndex = 0;
            this.label2.Text = "Estado:";
            // 
            // lblError
            // 
            this.lblError.AutoSize = true;
            this.lblError.Location = new System.Drawing.Point(15, 193);
            this.lblError.Name = "lblError";
            this.lblError.Size = new System.Drawing.Size(46, 17);
            this.lblError.TabIndex = 2;
            this.lblError.Text = "label3";
            // 
            // bw
            // 
            this.bw.WorkerReportsProgress = true;
            this.bw.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bw_DoWork);
            this.bw.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bw_RunWorkerCompleted);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btnDesinstalar);
            this.groupBox2.Controls.Add(this.chkInicioAuto);
            this.groupBox2.Location = new System.Drawing.Point(18, 104);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(493, 77);
            this.groupBox2.TabIndex = 4;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Varios";
            // 
            // btnDesinstalar
            // 
            this.btnDesinstalar.Location = new System.Drawing.Point(366, 24);
            this.btnDesinstalar.Name = "btnDesinstalar";
            this.btnDesinstalar.Size = new System.Drawing.Size(109, 34);
            this.btnDesinstalar.TabIndex = 0;
            this.btnDesinstalar.Text = "Desinstalar";
            this.btnDesinstalar.UseVisualStyleBackColor = true;
            this.btnDesinstalar.Click += new System.EventHandler(this.btnDesinstalar_Click);
            // 
            // bwD
            // 
            this.bwD.WorkerReportsProgress = true;
            this.bwD.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwD_DoWork);
            this.bwD.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bwD_ProgressChanged);
            this.bwD.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwD_RunWorkerCompleted);
            // 
            // btnCerrar
            // 
            this.btnCerrar.Location = new System.Drawing.Point(384, 225);
            this.btnCerrar.Name = "btnCerrar";
            this.btnCerrar.Size = new System.Drawing.Size(109, 34);
            this.btnCerrar.TabIndex = 5;
            this.btnCerrar.Text = "Cerrar";
            this.btnCerrar.UseVisualStyleBackColor = true;
            this.btnCerrar.Click += new System.EventHandler(this.btnCerrar_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(528, 275);
            this.Controls.Add(this.btnCerrar);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.lblError);
            this.Controls.Add(this.groupBox1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(546, 322);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(546, 322);
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Firma Electrónica - Organismo Ejemplo";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private GroupBox groupBox1;
        private CheckBox chkInicioAuto;
        private Label lblAppFirma;
        private Label label2;
        private Button btnAppFirma;
        private Label lblError;
        private BackgroundWorker bw;
        private GroupBox groupBox2;
        private Button btnDesinstalar;
        private BackgroundWorker bwD;
        private Button btnCerrar;
    }
}
