using System;

namespace TorreNia.LanveMex.common.debug.signalmonitor
{
    partial class SignalMonitor
    {


        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if( disposing && components != null ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private C1.Win.C1Chart.C1Chart c1Chart1;
        private System.Windows.Forms.Button buttonPlusY;
        private System.Windows.Forms.Button buttonMinusY;
        private System.Windows.Forms.Button buttonProperties;
        private System.Windows.Forms.Button buttonPlusX;
        private System.Windows.Forms.Button buttonMinusX;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Timer updateTimer;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SignalMonitor));
            this.c1Chart1 = new C1.Win.C1Chart.C1Chart();
            this.buttonPlusY = new System.Windows.Forms.Button();
            this.buttonMinusY = new System.Windows.Forms.Button();
            this.buttonProperties = new System.Windows.Forms.Button();
            this.buttonPlusX = new System.Windows.Forms.Button();
            this.buttonMinusX = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.updateTimer = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.c1Chart1)).BeginInit();
            this.SuspendLayout();
            // 
            // c1Chart1
            // 
            this.c1Chart1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.c1Chart1.Interaction.Enabled = true;
            this.c1Chart1.Interaction.RotateData = "AxesXY;None;None";
            this.c1Chart1.Interaction.ScaleData = "AxesXY;None;Right";
            this.c1Chart1.Interaction.TranslationData = "AxesXY;None;Left";
            this.c1Chart1.Interaction.ZoomData = "AxesXY;Alt;Left";
            this.c1Chart1.Location = new System.Drawing.Point(0, 0);
            this.c1Chart1.Margin = new System.Windows.Forms.Padding(0);
            this.c1Chart1.Name = "c1Chart1";
            this.c1Chart1.PropBag = resources.GetString("c1Chart1.PropBag");
            this.c1Chart1.Size = new System.Drawing.Size(605, 346);
            this.c1Chart1.TabIndex = 0;
            // 
            // buttonPlusY
            // 
            this.buttonPlusY.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonPlusY.Location = new System.Drawing.Point(12, 316);
            this.buttonPlusY.Name = "buttonPlusY";
            this.buttonPlusY.Size = new System.Drawing.Size(38, 23);
            this.buttonPlusY.TabIndex = 1;
            this.buttonPlusY.Text = "Y+";
            this.buttonPlusY.UseVisualStyleBackColor = true;
            this.buttonPlusY.Click += new System.EventHandler(this.buttonPlusY_Click);
            // 
            // buttonMinusY
            // 
            this.buttonMinusY.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonMinusY.Location = new System.Drawing.Point(56, 316);
            this.buttonMinusY.Name = "buttonMinusY";
            this.buttonMinusY.Size = new System.Drawing.Size(39, 23);
            this.buttonMinusY.TabIndex = 1;
            this.buttonMinusY.Text = "Y–";
            this.buttonMinusY.UseVisualStyleBackColor = true;
            this.buttonMinusY.Click += new System.EventHandler(this.buttonMinusY_Click);
            // 
            // buttonProperties
            // 
            this.buttonProperties.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonProperties.Location = new System.Drawing.Point(515, 316);
            this.buttonProperties.Name = "buttonProperties";
            this.buttonProperties.Size = new System.Drawing.Size(78, 23);
            this.buttonProperties.TabIndex = 1;
            this.buttonProperties.Text = "Properties";
            this.buttonProperties.UseVisualStyleBackColor = true;
            this.buttonProperties.Click += new System.EventHandler(this.buttonProperties_Click);
            // 
            // buttonPlusX
            // 
            this.buttonPlusX.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonPlusX.Location = new System.Drawing.Point(12, 287);
            this.buttonPlusX.Name = "buttonPlusX";
            this.buttonPlusX.Size = new System.Drawing.Size(38, 23);
            this.buttonPlusX.TabIndex = 1;
            this.buttonPlusX.Text = "X+";
            this.buttonPlusX.UseVisualStyleBackColor = true;
            this.buttonPlusX.Click += new System.EventHandler(this.buttonPlusX_Click);
            // 
            // buttonMinusX
            // 
            this.buttonMinusX.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonMinusX.Location = new System.Drawing.Point(56, 287);
            this.buttonMinusX.Name = "buttonMinusX";
            this.buttonMinusX.Size = new System.Drawing.Size(39, 23);
            this.buttonMinusX.TabIndex = 1;
            this.buttonMinusX.Text = "X–";
            this.buttonMinusX.UseVisualStyleBackColor = true;
            this.buttonMinusX.Click += new System.EventHandler(this.buttonMinusX_Click);
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.button1.Location = new System.Drawing.Point(12, 258);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(59, 23);
            this.button1.TabIndex = 2;
            this.button1.Text = "Пауза";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // updateTimer
            // 
            this.updateTimer.Enabled = true;
            this.updateTimer.Tick += new System.EventHandler(this.updateTimer_Tick);
            //
            // SignalMonitor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(605, 344);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.buttonProperties);
            this.Controls.Add(this.buttonMinusX);
            this.Controls.Add(this.buttonMinusY);
            this.Controls.Add(this.buttonPlusX);
            this.Controls.Add(this.buttonPlusY);
            this.Controls.Add(this.c1Chart1);
            this.Name = "SignalMonitor";
            this.Text = "SignalMonitor";
            ((System.ComponentModel.ISupportInitialize)(this.c1Chart1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
