using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TorreNia.LanveMex.math.statistics;

namespace TorreNia.LanveMex.methods.physio.cardio.test.control
{
	/// <summary>
	/// Watches the running test: counts the intervals, reports progress and finishes the atom when
	/// its limit (interval count or time) is reached.
	/// </summary>
	public interface ITestController : IDisposable
	{
		/// <summary>0..1.</summary>
		float GetProgress();
		double GetRemainingTimeInSeconds();
		void OnBeginAtom(Stimulus s, Reaction r);
		void OnEndAtom();
	}

	/// <summary>
	/// The live window of a cardio test. Setters and methods are called on the window's thread.
	/// </summary>
	public interface ITestControllerGui
	{
		string PulseRate { set; }
		/// <summary>0..1.</summary>
		float Progress { set; }
		string DetectedIntervalsCount { set; }
		string RemainingIntervalsCount { set; }
		string LastDetectedIntervalDuration { set; }
		string RemainingTime { set; }

		event EventHandler StopButtonClicked;
		event EventHandler EnoughButtonClicked;

		/// <summary>
		/// The statistics of the valid intervals and the intervals themselves (ms), at least two.
		/// </summary>
		void DisplayStatistics(StatData stat, List<double> source_data);

		Control GuiControl { get; }

		void IndicateHeartContraction();
	}
}
