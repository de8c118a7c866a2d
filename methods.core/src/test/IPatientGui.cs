/*
 * Patient-facing test window: once initialised and shown or hidden, it runs one atom under a test
 * state and returns the reaction, and can be cancelled.
 */
using System;
using System.Windows.Forms;

using TorreNia.LanveMex.common;
using TorreNia.LanveMex.common.rpc;
using TorreNia.LanveMex.common.diagnostics;
using TorreNia.LanveMex.common.rpc.registry;


namespace TorreNia.LanveMex.methods.core.test 
{
	public interface IPatientGui : IDisposable, IRpcable
	{
		void Init();

		void Show();
		void Hide();
		IReaction RunAtom(IAtom a, ITestState ts);

		void Cancel();

		void SetCaption(string strCaption);
		float GetCurrentStimulusProgress();

		void SetCurrentState(ITestState ts);
	}
}
