/*
 * Shows one adjustable parameter as a title, min and max labels and a track bar, and writes a new
 * parameter value whenever the user scrolls the bar. Assigning AdjustableParameter fills the
 * labels, and the scroll handler maps the bar position linearly onto the parameter's min-to-max
 * range.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TorreNia.LanveMex.device.hardware;

namespace TorreNia.LanveMex.monitor 
{
    public class AdjustableCtrl : System.Windows.Forms.UserControl
    {
		private System.Windows.Forms.TrackBar trackBar1;
		private System.Windows.Forms.Label label_Max;
		private System.Windows.Forms.Label label_Min;
		private System.Windows.Forms.Label label_Title;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Null until AdjustableParameter is set; while it is null, scrolling changes nothing.
		/// </summary>
		IAdjustableParameter m_AdjustableParameter = null;

		public AdjustableCtrl()
		{
		    // This call is required by the Windows.Forms Designer.
		    InitializeComponent();
		}
		
		public IAdjustableParameter AdjustableParameter
		{
		    get {return m_AdjustableParameter;}
		    set 
		    {
				m_AdjustableParameter = value;
				// Limits are shown with one decimal, e.g. 2.5; a null parameter clears all three
				// labels.
				if (m_AdjustableParameter != null)
				{
				    label_Title.Text = m_AdjustableParameter.GetName();
				    label_Min.Text = m_AdjustableParameter.GetMin().ToString("0.0");
				    label_Max.Text = m_AdjustableParameter.GetMax().ToString("0.0");
				}
				else
				{
				    label_Title.Text = label_Max.Text = label_Min.Text = string.Empty;
				}
			}
		}

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
		protected override void Dispose( bool disposing )
		{
        if( disposing )
        {
		    if(components != null)
		    {
			components.Dispose();
		    }
        }
        base.Dispose( disposing );
		}

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.label_Min = new System.Windows.Forms.Label();
			this.label_Max = new System.Windows.Forms.Label();
			this.trackBar1 = new System.Windows.Forms.TrackBar();
			this.label_Title = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.trackBar1)).BeginInit();
			this.SuspendLayout();
			// 
			// label_Min
			// 
			this.label_Min.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.label_Min.Location = new System.Drawing.Point(0, 32);
			this.label_Min.Name = "label_Min";
			this.label_Min.Size = new System.Drawing.Size(104, 16);
			this.label_Min.TabIndex = 0;
			this.label_Min.Text = "Min";
			// 
			// label_Max
			// 
			this.label_Max.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.label_Max.Location = new System.Drawing.Point(120, 32);
			this.label_Max.Name = "label_Max";
			this.label_Max.Size = new System.Drawing.Size(88, 16);
			this.label_Max.TabIndex = 1;
			this.label_Max.Text = "Max";
			this.label_Max.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// trackBar1
			// 
			this.trackBar1.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.trackBar1.AutoSize = false;
			this.trackBar1.Location = new System.Drawing.Point(0, 16);
			this.trackBar1.Maximum = 100;
			this.trackBar1.Name = "trackBar1";
			this.trackBar1.Size = new System.Drawing.Size(216, 16);
			this.trackBar1.TabIndex = 2;
			this.trackBar1.TickFrequency = 10;
			this.trackBar1.Scroll += new System.EventHandler(this.trackBar1_Scroll);
			// 
			// label_Title
			// 
			this.label_Title.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.label_Title.Location = new System.Drawing.Point(0, 0);
			this.label_Title.Name = "label_Title";
			this.label_Title.Size = new System.Drawing.Size(216, 16);
			this.label_Title.TabIndex = 0;
			this.label_Title.Text = "Параметр";
			this.label_Title.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// AdjustableCtrl
			// 
			this.Controls.Add(this.label_Max);
			this.Controls.Add(this.label_Min);
			this.Controls.Add(this.label_Title);
			this.Controls.Add(this.trackBar1);
			this.Name = "AdjustableCtrl";
			this.Size = new System.Drawing.Size(216, 56);
			((System.ComponentModel.ISupportInitialize)(this.trackBar1)).EndInit();
			this.ResumeLayout(false);

		}
        #endregion

		private void trackBar1_Scroll(object sender, System.EventArgs e)
		{
		    if (this.AdjustableParameter != null)
		    {
				// The bar position becomes a fraction of its range. With the designer's 0..100
				// bar, Value 25 gives part 0.25; if the parameter spans -1..3, diff is 4 and Value
				// becomes -1 + 0.25*4 = 0.
				double val = trackBar1.Value - trackBar1.Minimum;
				double range = trackBar1.Maximum - trackBar1.Minimum;
				// Guards the division when Minimum equals Maximum; val is then 0 too, so the
				// parameter is set to its minimum.
				if (range == 0)
				    range = 1;
				double part = val/range;

				double diff = AdjustableParameter.GetMax() - AdjustableParameter.GetMin();
				AdjustableParameter.Value = AdjustableParameter.GetMin()+part*diff;
		    }
		}



    }
}
