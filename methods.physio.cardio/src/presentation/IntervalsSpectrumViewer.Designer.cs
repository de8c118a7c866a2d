namespace TorreNia.LanveMex.methods.physio.cardio.presentation
{
    using C1.Win.C1Chart;
    using System.ComponentModel;
    using System.Resources;
    using System.Windows.Forms;

    public partial class IntervalsSpectrumViewer
    {
        private System.ComponentModel.IContainer components;

        private TorreNia.LanveMex.methods.core.presentation.script.controls.chart.PieCtrl pieCtrl1;
        private TorreNia.LanveMex.methods.core.presentation.script.controls.chart.PieCtrl pieCtrl2;
        private TableLayoutPanel tableLayoutPanel1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IntervalsSpectrumViewer));
            this.pieCtrl1 = new TorreNia.LanveMex.methods.core.presentation.script.controls.chart.PieCtrl();
            this.pieCtrl2 = new TorreNia.LanveMex.methods.core.presentation.script.controls.chart.PieCtrl();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.pieCtrl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pieCtrl2)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // pieCtrl1
            // 
            this.pieCtrl1.Angle3D = 5;
            this.pieCtrl1.BackColor = System.Drawing.Color.Transparent;
            this.pieCtrl1.Depth3D = 20;
            this.pieCtrl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pieCtrl1.Enabled = false;
            this.pieCtrl1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.pieCtrl1.Is3D = true;
            this.pieCtrl1.Location = new System.Drawing.Point(396, 55);
            this.pieCtrl1.Margin = new System.Windows.Forms.Padding(0);
            this.pieCtrl1.Name = "pieCtrl1";
            this.pieCtrl1.PropBag = resources.GetString("pieCtrl1.PropBag");
            this.pieCtrl1.Size = new System.Drawing.Size(177, 95);
            this.pieCtrl1.TabIndex = 0;
            this.pieCtrl1.Title = "Пирог";
            this.pieCtrl1.TitleFont = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.pieCtrl1.TitleHeight = 0F;
            this.pieCtrl1.X = 396F;
            this.pieCtrl1.Y = 55F;
            // 
            // pieCtrl2
            // 
            this.pieCtrl2.Angle3D = 5;
            this.pieCtrl2.BackColor = System.Drawing.Color.Transparent;
            this.pieCtrl2.Depth3D = 20;
            this.pieCtrl2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pieCtrl2.Enabled = false;
            this.pieCtrl2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.pieCtrl2.Is3D = true;
            this.pieCtrl2.Location = new System.Drawing.Point(396, 150);
            this.pieCtrl2.Margin = new System.Windows.Forms.Padding(0);
            this.pieCtrl2.Name = "pieCtrl2";
            this.pieCtrl2.PropBag = resources.GetString("pieCtrl2.PropBag");
            this.pieCtrl2.Size = new System.Drawing.Size(177, 95);
            this.pieCtrl2.TabIndex = 0;
            this.pieCtrl2.Title = "Пирог";
            this.pieCtrl2.TitleFont = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.pieCtrl2.TitleHeight = 0F;
            this.pieCtrl2.X = 396F;
            this.pieCtrl2.Y = 150F;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 69.10995F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30.89005F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 8F));
            this.tableLayoutPanel1.Controls.Add(this.pieCtrl1, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.pieCtrl2, 1, 2);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 55F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 35F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 35F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 71F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(582, 400);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // IntervalsSpectrumViewer
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tableLayoutPanel1);
            this.DoubleBuffered = true;
            this.Interaction.Enabled = true;
            this.Interaction.RotateData = "AxesXY;None;None";
            this.Interaction.ScaleData = "AxesXY;Control;Right";
            this.Interaction.TranslationData = "AxesXY;None;None";
            this.Interaction.ZoomData = "AxesXY;Alt;Left";
            this.Name = "IntervalsSpectrumViewer";
            this.PropBag = resources.GetString("$this.PropBag");
            this.TitleHeight = 20F;
            this.X = 15F;
            this.Y = 15F;
            ((System.ComponentModel.ISupportInitialize)(this.pieCtrl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pieCtrl2)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
