using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TorreNia.LanveMex.common.gui.forms.arrangement;

namespace TorreNia.LanveMex.methods.core.presentation.script
{
	/// <summary>
	/// Creates the result view windows as child windows of the shell's document area and registers
	/// them with the arrangement manager (Cascade/Tile); one view at a time shows an active caption.
	/// </summary>
	public class PresentationFormsManager
	{
		private Control m_DocContainer;
		private List<Form> m_Forms = new List<Form>();
		private PresentationViewForm m_ActiveForm;

		public PresentationFormsManager(Control doc_container)
		{
			m_DocContainer = doc_container;
		}

		/// <summary>
		/// The new view is hidden until its node is ticked.
		/// </summary>
		public PresentationViewForm CreateViewForm()
		{
			PresentationViewForm form = new PresentationViewForm();
			form.TopLevel = false;
			form.Visible = false;
			m_DocContainer.Controls.Add(form);
			form.MouseActivated += new EventHandler(OnMouseActivated);
			m_Forms.Add(form);
			ManagerSupport.GetDefaultManagerFactory().GetManager().AddForm(form);
			return form;
		}

		public void RemoveForm(Form form)
		{
			if (!m_Forms.Remove(form))
				return;
			ManagerSupport.GetDefaultManagerFactory().GetManager().DeleteForm(form);
			PresentationViewForm view = form as PresentationViewForm;
			if (view != null)
				view.MouseActivated -= new EventHandler(OnMouseActivated);
			if (m_ActiveForm == form)
				m_ActiveForm = null;
			m_DocContainer.Controls.Remove(form);
			form.Dispose();
		}

		public void ActivateFormCaption(Form form)
		{
			PresentationViewForm view = form as PresentationViewForm;
			if (m_ActiveForm != null && m_ActiveForm != view)
				m_ActiveForm.ActiveCaption = false;
			m_ActiveForm = view;
			if (view != null)
				view.ActiveCaption = true;
		}

		private void OnMouseActivated(object sender, EventArgs e)
		{
			Form form = sender as Form;
			ActivateFormCaption(form);
			form.BringToFront();
		}
	}
}
