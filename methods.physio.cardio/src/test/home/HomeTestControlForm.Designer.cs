namespace TorreNia.LanveMex.methods.physio.cardio.test.home
{
	partial class HomeTestControlForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HomeTestControlForm));
			this.lblTime = new System.Windows.Forms.Label();
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.c1Chart_Tachogramm = new C1.Win.C1Chart.C1Chart();
			this.c1Chart_Scattergramm = new C1.Win.C1Chart.C1Chart();
			this.tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
			this.tableRealTimeParams = new System.Windows.Forms.TableLayoutPanel();
			this.label13 = new System.Windows.Forms.Label();
			this.labelKvarNN = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.labelSigmaNN = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.labelLastInterval = new System.Windows.Forms.Label();
			this.labelMeanNN = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.labelIntervalsRemaining = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.labelIntervalsDetected = new System.Windows.Forms.Label();
			this.tableLayoutPanel6 = new System.Windows.Forms.TableLayoutPanel();
			this.buttonStop = new System.Windows.Forms.Button();
			this.labelHeartRate = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.pulseIndicator = new PulseIndicator();
			this.c1Chart_Distribution = new C1.Win.C1Chart.C1Chart();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.tableLayoutPanel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.c1Chart_Tachogramm)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.c1Chart_Scattergramm)).BeginInit();
			this.tableLayoutPanel5.SuspendLayout();
			this.tableRealTimeParams.SuspendLayout();
			this.tableLayoutPanel6.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.c1Chart_Distribution)).BeginInit();
			this.SuspendLayout();
			// 
			// lblTime
			// 
			resources.ApplyResources(this.lblTime, "lblTime");
			this.tableLayoutPanel6.SetColumnSpan(this.lblTime, 2);
			this.lblTime.Name = "lblTime";
			// 
			// tableRealTimeParams
			// 
			resources.ApplyResources(this.tableRealTimeParams, "tableRealTimeParams");
			this.tableRealTimeParams.Controls.Add(this.label13, 0, 2);
			this.tableRealTimeParams.Controls.Add(this.labelKvarNN, 1, 5);
			this.tableRealTimeParams.Controls.Add(this.label11, 0, 5);
			this.tableRealTimeParams.Controls.Add(this.labelSigmaNN, 1, 4);
			this.tableRealTimeParams.Controls.Add(this.label9, 0, 4);
			this.tableRealTimeParams.Controls.Add(this.labelLastInterval, 1, 2);
			this.tableRealTimeParams.Controls.Add(this.labelMeanNN, 1, 3);
			this.tableRealTimeParams.Controls.Add(this.label7, 0, 3);
			this.tableRealTimeParams.Controls.Add(this.labelIntervalsRemaining, 1, 1);
			this.tableRealTimeParams.Controls.Add(this.label3, 0, 1);
			this.tableRealTimeParams.Controls.Add(this.label1, 0, 0);
			this.tableRealTimeParams.Controls.Add(this.labelIntervalsDetected, 1, 0);
			this.tableRealTimeParams.Name = "tableRealTimeParams";
			// 
			// label13
			// 
			resources.ApplyResources(this.label13, "label13");
			this.label13.Name = "label13";
			// 
			// labelKvarNN
			// 
			resources.ApplyResources(this.labelKvarNN, "labelKvarNN");
			this.labelKvarNN.Name = "labelKvarNN";
			// 
			// label11
			// 
			resources.ApplyResources(this.label11, "label11");
			this.label11.Name = "label11";
			// 
			// labelSigmaNN
			// 
			resources.ApplyResources(this.labelSigmaNN, "labelSigmaNN");
			this.labelSigmaNN.Name = "labelSigmaNN";
			// 
			// label9
			// 
			resources.ApplyResources(this.label9, "label9");
			this.label9.Name = "label9";
			// 
			// labelLastInterval
			// 
			resources.ApplyResources(this.labelLastInterval, "labelLastInterval");
			this.labelLastInterval.Name = "labelLastInterval";
			// 
			// labelMeanNN
			// 
			resources.ApplyResources(this.labelMeanNN, "labelMeanNN");
			this.labelMeanNN.Name = "labelMeanNN";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// labelIntervalsRemaining
			// 
			resources.ApplyResources(this.labelIntervalsRemaining, "labelIntervalsRemaining");
			this.labelIntervalsRemaining.Name = "labelIntervalsRemaining";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// labelIntervalsDetected
			// 
			resources.ApplyResources(this.labelIntervalsDetected, "labelIntervalsDetected");
			this.labelIntervalsDetected.Name = "labelIntervalsDetected";
			// 
			// labelHeartRate
			// 
			resources.ApplyResources(this.labelHeartRate, "labelHeartRate");
			this.labelHeartRate.Name = "labelHeartRate";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// buttonStop
			// 
			resources.ApplyResources(this.buttonStop, "buttonStop");
			this.buttonStop.Name = "buttonStop";
			this.buttonStop.UseVisualStyleBackColor = true;
			this.buttonStop.Click += new System.EventHandler(this.buttonStop_Click);
			// 
			// tableLayoutPanel2
			// 
			resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
			this.tableLayoutPanel2.Controls.Add(this.c1Chart_Tachogramm, 2, 1);
			this.tableLayoutPanel2.Controls.Add(this.c1Chart_Scattergramm, 1, 0);
			this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel5, 2, 0);
			this.tableLayoutPanel2.Controls.Add(this.c1Chart_Distribution, 0, 0);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			// 
			// c1Chart_Tachogramm
			// 
			this.c1Chart_Tachogramm.Name = "c1Chart_Tachogramm";
			this.c1Chart_Tachogramm.PropBag = resources.GetString("c1Chart_Tachogramm.PropBag");
			resources.ApplyResources(this.c1Chart_Tachogramm, "c1Chart_Tachogramm");
			// 
			// c1Chart_Scattergramm
			// 
			this.c1Chart_Scattergramm.Name = "c1Chart_Scattergramm";
			this.c1Chart_Scattergramm.PropBag = resources.GetString("c1Chart_Scattergramm.PropBag");
			this.tableLayoutPanel2.SetRowSpan(this.c1Chart_Scattergramm, 2);
			resources.ApplyResources(this.c1Chart_Scattergramm, "c1Chart_Scattergramm");
			// 
			// tableLayoutPanel5
			// 
			resources.ApplyResources(this.tableLayoutPanel5, "tableLayoutPanel5");
			this.tableLayoutPanel5.Controls.Add(this.tableRealTimeParams, 0, 0);
			this.tableLayoutPanel5.Controls.Add(this.tableLayoutPanel6, 1, 0);
			this.tableLayoutPanel5.Name = "tableLayoutPanel5";
			// 
			// tableLayoutPanel6
			// 
			resources.ApplyResources(this.tableLayoutPanel6, "tableLayoutPanel6");
			this.tableLayoutPanel6.Controls.Add(this.buttonStop, 1, 0);
			this.tableLayoutPanel6.Controls.Add(this.lblTime, 0, 1);
			this.tableLayoutPanel6.Controls.Add(this.pulseIndicator, 0, 0);
			this.tableLayoutPanel6.Controls.Add(this.labelHeartRate, 0, 2);
			this.tableLayoutPanel6.Controls.Add(this.label5, 0, 2);
			this.tableLayoutPanel6.Name = "tableLayoutPanel6";
			// 
			// pulseIndicator
			// 
			resources.ApplyResources(this.pulseIndicator, "pulseIndicator");
			this.pulseIndicator.Name = "pulseIndicator";
			// 
			// c1Chart_Distribution
			// 
			this.c1Chart_Distribution.Name = "c1Chart_Distribution";
			this.c1Chart_Distribution.PropBag = resources.GetString("c1Chart_Distribution.PropBag");
			this.tableLayoutPanel2.SetRowSpan(this.c1Chart_Distribution, 2);
			resources.ApplyResources(this.c1Chart_Distribution, "c1Chart_Distribution");
			// 
			// progressBar
			// 
			resources.ApplyResources(this.progressBar, "progressBar");
			this.progressBar.Name = "progressBar";
			// 
			// HomeTestControlForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.tableLayoutPanel2);
			this.Name = "HomeTestControlForm";
			this.Load += new System.EventHandler(this.HomeTestControlForm_Load);
			this.tableLayoutPanel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.c1Chart_Tachogramm)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.c1Chart_Scattergramm)).EndInit();
			this.tableLayoutPanel5.ResumeLayout(false);
			this.tableRealTimeParams.ResumeLayout(false);
			this.tableRealTimeParams.PerformLayout();
			this.tableLayoutPanel6.ResumeLayout(false);
			this.tableLayoutPanel6.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.c1Chart_Distribution)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.Label lblTime;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
		private System.Windows.Forms.ProgressBar progressBar;
		private C1.Win.C1Chart.C1Chart c1Chart_Tachogramm;
		private C1.Win.C1Chart.C1Chart c1Chart_Scattergramm;
		private C1.Win.C1Chart.C1Chart c1Chart_Distribution;
		private System.Windows.Forms.TableLayoutPanel tableRealTimeParams;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label labelIntervalsDetected;
		private System.Windows.Forms.Button buttonStop;
		private System.Windows.Forms.Label labelHeartRate;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label labelIntervalsRemaining;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label labelLastInterval;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label labelKvarNN;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label labelSigmaNN;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label labelMeanNN;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel5;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel6;
		private PulseIndicator pulseIndicator;
	}
}
