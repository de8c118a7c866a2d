/*
 * Keeps a named set of forms: an optional main form plus extra forms, each wrapped in a FormHolder
 * so that equality compares the wrapped Form. Adding a form, or setting it as main form,
 * subscribes to its Closed and Activated events. Closing a form drops it from the group.
 * Activating any member makes this group current in its Manager. Arrange passes the extra forms,
 * the client rectangle and the main form holder to an IArranger. The arranger factory is a static
 * field, so setting it through any group changes it for every group.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;


namespace TorreNia.LanveMex.common.gui.forms.arrangement
{
    class Group : IArrangable
    {
        private String m_name;
        private System.Collections.Generic.List<FormHolder> m_forms = new System.Collections.Generic.List<FormHolder>();
        private Manager m_manager;
        private FormHolder m_mainForm;
        /// <summary>
        /// Shared by every Group instance.
        /// </summary>
        private static IArrangerFactory m_arrangerFactory;
        
        static Group()
        {
            m_arrangerFactory = new ArrangerFactory();
        }
        
        /// <summary>
        /// Null arguments are rejected with ArgumentException.
        /// </summary>
        public Group(String name, Manager manager)
        {
            if (name == null)
            {
                throw new ArgumentException("name is null");
            }
            if (manager == null)
            {
                throw new ArgumentException("manager is null");
            }
            m_name = name;
            m_manager = manager;
        }
        
        public String GetName()
        {
            return m_name;
        }
        
        /// <summary>
        /// Returns the previous main form, or null. The new form is checked against the list and
        /// the current main form before anything changes, so passing the current main form or a
        /// form already in the list throws. Passing null clears the slot.
        /// </summary>
        public Form SetMainForm(Form form)
        {
            Form previousMainForm = null;
            if (m_mainForm != null)
            {
                previousMainForm = m_mainForm.form();
            }
            if (form != null)
            {
                FormHolder mainForm = new FormHolder(form);
                CheckForm(mainForm);
                m_mainForm = mainForm;
                form.Closed += new EventHandler(onFormClosed);
                form.Activated += new EventHandler(onFormActivated);
            }
            else
            {
                m_mainForm = null;
            }
            
            if (previousMainForm != null)
            {
                // A new delegate removes the earlier subscription because delegates compare equal
                // by target and method.
                previousMainForm.Closed -= new EventHandler(onFormClosed);
                previousMainForm.Activated -= new EventHandler(onFormActivated);
            }
            return previousMainForm;
        }
        
        public Form GetMainForm()
        {
            if (m_mainForm != null)
            {
                return m_mainForm.form();
            }
            return null;
        }
        
        /// <summary>
        /// A null form throws from the FormHolder constructor, and a form already in the group
        /// throws from CheckForm.
        /// </summary>
        public void AddForm(Form form)
        {
            FormHolder newForm = new FormHolder(form);
            CheckForm(newForm);
            m_forms.Add(newForm);
            form.Closed += new EventHandler(onFormClosed);
            form.Activated += new EventHandler(onFormActivated);
        }
        
        /// <summary>
        /// A form that is not in the group is ignored: unsubscribing and Remove both do nothing.
        /// </summary>
        public void DeleteForm(Form form)
        {
            FormHolder formForDeletion = new FormHolder(form);
            form.Closed -= new EventHandler(onFormClosed);
            form.Activated -= new EventHandler(onFormActivated);
            m_forms.Remove(formForDeletion);
        }
        
        /// Implements an interface method.
        public virtual void SetArrangerFactory(IArrangerFactory arrangerFactory)
        {
            m_arrangerFactory = arrangerFactory;
        }
        
        /// Implements an interface method.
        public virtual IArrangerFactory GetArrangerFactory()
        {
            return m_arrangerFactory;
        }
        
        /// Implements an interface method.
        public virtual bool IsAvailable()
        {
            return true;
        }
        
        /// Implements an interface method.
        public virtual void Arrange(Rectangle clientRect, IArranger arranger)
        {
            // The main form is not in the array; it is passed as the context object and may be
            // null.
            arranger.Arrange(m_forms.ToArray(), clientRect, m_mainForm);
        }
        
        public void SetVisible(bool isVisible)
        {
            if (m_mainForm != null)
            {
                m_mainForm.form().Visible = isVisible;
            }
            foreach (FormHolder formHolder in m_forms)
            {
                formHolder.form().Visible = isVisible;
            }
        }
        
        /// <summary>
        /// Checks the main form first and stops at the first match; a form not in the group is
        /// ignored.
        /// </summary>
        public void SetVisible(Form form, bool isVisible)
        {
            if (m_mainForm != null && m_mainForm.form().Equals(form))
            {
                m_mainForm.form().Visible = isVisible;
                return;
            }
            foreach (FormHolder formHolder in m_forms)
            {
                if (formHolder.form().Equals(form))
                {
                    formHolder.form().Visible = isVisible;
                    break;
                }
            }
        }

        private void CheckForm(FormHolder formHolder)
        {
            // Equals on a FormHolder returns false for a null argument, so a group without a main
            // form only checks the list.
            if (m_forms.Contains(formHolder) || formHolder.Equals(m_mainForm))
            {
                throw new ArgumentException("this form was already added");
            }
        }

        private void onFormClosed(object sender, EventArgs e)
        {
            lock (this)
            {
                // A closed main form just clears the slot; any other form is removed from the
                // list, which does nothing if it is absent.
                FormHolder closedForm = new FormHolder((Form) sender);
                if (closedForm.Equals(m_mainForm))
                {
                    m_mainForm = null;
                    return;
                }
                m_forms.Remove(closedForm);
            }
        }

        private void onFormActivated(object sender, EventArgs e)
        {
            // Activating any member form makes this whole group the manager's current group.
            m_manager.setCurrentGroup(this);
        }

        /// <summary>
        /// The two arrangers are static, so every factory instance returns the same two objects.
        /// </summary>
        private class ArrangerFactory : IArrangerFactory
        {
            private static IArranger m_TileArranger;
            private static IArranger m_CascadeArranger;
            
            static ArrangerFactory()
            {
                m_TileArranger = new GroupTileArranger();
                m_CascadeArranger = new GroupCascadeArranger();
            }
            
            /// Implements an interface method.
            public virtual IArranger TileArranger()
            {
                return m_TileArranger;
            }
            
            /// Implements an interface method.
            public virtual IArranger CascadeArranger()
            {
                return m_CascadeArranger;
            }
        }
        
        /// <summary>
        /// Equality and hash code come from the wrapped Form, so a fresh holder for the same form
        /// can be used with List.Contains and List.Remove.
        /// </summary>
        private class FormHolder : IArrangable
        {
            private Form m_form;
            
            public FormHolder(Form form)
            {
                if (form == null)
                {
                    throw new ArgumentException("form is null");
                }
                m_form = form;
            }
            
            public Form form()
            {
                return m_form;
            }
            
            public override bool Equals(object obj)
            {
                // Null gives false; any other argument is cast to FormHolder.
                return obj != null && m_form.Equals(((FormHolder) obj).form());
            }
            
            public override int GetHashCode()
            {
                return m_form.GetHashCode();
            }
            
            //Implements an interface method.
            public virtual void SetArrangerFactory(IArrangerFactory arrangerFactory)
            {
                //This class does not process arrangement itself.
            }
            
            /// Implements an interface method.
            public virtual IArrangerFactory GetArrangerFactory()
            {
                return null;
            }
            
            /// Implements an interface method.
            public virtual bool IsAvailable()
            {
                // Counts as available only while the form is visible and not disposed.
                return m_form.Visible && !m_form.IsDisposed;
            }
            
            /// Implements an interface method.
            public virtual void Arrange(Rectangle clientRect, IArranger arranger)
            {
                // Ignores the arranger and fills clientRect exactly, then brings the form to the
                // front and restores the Normal window state.
                m_form.Location = new Point(clientRect.X, clientRect.Y);
                m_form.Size = new Size(clientRect.Width, clientRect.Height);
                m_form.BringToFront();
                m_form.WindowState = FormWindowState.Normal;
            }
        }
    }
}
