/*
 * Holds one static main form and helpers built on it: setting it activates the form and brings it
 * forward, ResetMainForm clears it only when the closing form is the current one, and
 * CopyFontFromMainForm copies its font when both sides are non-null. SetParent runs the Parent
 * assignment through Invoke when called off the parent's UI thread.
 */
using System.Windows.Forms;
using TorreNia.LanveMex.common.settings;
using TorreNia.LanveMex.common.sys;
using TorreNia.LanveMex.common.config;

namespace TorreNia.LanveMex.common
{
	public class App
	{
		private delegate void SetParentDelegate (Form child, Form parent)		;
		private static System.Windows.Forms.Form m_MainForm = null;

		public static Form MainForm
		{
			set{
				m_MainForm = value;
				if (value != null)
				{
					value.Activate ();
					value.BringToFront ();
				}
			}
			get{
				return m_MainForm;
			}
		}
		public static void ResetMainForm (Form aFormBeingClosed)
		{
			if (m_MainForm == aFormBeingClosed)
				m_MainForm = null;
		}

		private static void SetParentInternal (Form child, Form parent)
		{
			child.Parent = parent;
		}

		public static void SetParent (Form child, Form parent)
		{
			if (parent.InvokeRequired)
			{
				parent.Invoke ( new SetParentDelegate (SetParentInternal), new object[] {child, parent});
			}
			else
			{
				SetParentInternal (child, parent);
			}

		}

		public static void CopyFontFromMainForm (System.Windows.Forms.Control control)
		{
			// Change forms style according to main form
			if (MainForm != null && control != null)
				control.Font = MainForm.Font;
		}
	}
}
