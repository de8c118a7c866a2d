/*
 * A component attached to a form through Parent, which hooks the form's Load, Closed, Resize and
 * Move events. Resize and Move keep m_NormalBounds as the last bounds seen in the normal state;
 * Load applies stored bounds and state to the form, and Closed writes m_NormalBounds and the state
 * back to the node, raising LoadStateEvent and SaveStateEvent so handlers can read or add their
 * own values in the same node.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TorreNia.LanveMex.common.config;

namespace TorreNia.LanveMex.common.gui.utils
{
    /// <summary>
    /// Keeps the normal bounds and the window state of its Parent form in the StorageEntry node:
    /// they are read when the form loads (AutoLoad) and written when it closes; AutoSave also saves
    /// the node to its storage then.
    /// </summary>
    public class PersistWindowState : Component
    {
        public delegate void WindowStateDelegate(object sender, INode storage);

        public event WindowStateDelegate LoadStateEvent;
        public event WindowStateDelegate SaveStateEvent;

        private Form m_Parent;
        private INode m_StorageEntry;
        private bool m_AutoLoad = true;
        private bool m_AutoSave = true;
        private Rectangle m_NormalBounds;

        public Form Parent
        {
            get { return m_Parent; }
            set
            {
                if (m_Parent == value)
                {
                    return;
                }
                if (m_Parent != null)
                {
                    // Removal with a new delegate works because delegates of the same method and
                    // target compare equal.
                    m_Parent.Load -= new EventHandler(OnParentLoad);
                    m_Parent.Closed -= new EventHandler(OnParentClosed);
                    m_Parent.Resize -= new EventHandler(OnParentBoundsChanged);
                    m_Parent.Move -= new EventHandler(OnParentBoundsChanged);
                }
                m_Parent = value;
                if (m_Parent != null)
                {
                    // Seeded from the new form so a close before any move or resize still has
                    // bounds to save.
                    m_NormalBounds = m_Parent.Bounds;
                    m_Parent.Load += new EventHandler(OnParentLoad);
                    m_Parent.Closed += new EventHandler(OnParentClosed);
                    m_Parent.Resize += new EventHandler(OnParentBoundsChanged);
                    m_Parent.Move += new EventHandler(OnParentBoundsChanged);
                }
            }
        }

        public INode StorageEntry
        {
            get { return m_StorageEntry; }
            set { m_StorageEntry = value; }
        }

        public bool AutoLoad
        {
            get { return m_AutoLoad; }
            set { m_AutoLoad = value; }
        }

        public bool AutoSave
        {
            get { return m_AutoSave; }
            set { m_AutoSave = value; }
        }

        private void OnParentBoundsChanged(object sender, EventArgs e)
        {
            // Maximized and minimized bounds are skipped, so the restored size survives.
            if (m_Parent.WindowState == FormWindowState.Normal)
            {
                m_NormalBounds = m_Parent.Bounds;
            }
        }

        private void OnParentLoad(object sender, EventArgs e)
        {
            if (!m_AutoLoad || m_StorageEntry == null)
            {
                return;
            }
            int width = m_StorageEntry.GetValue("Width", 0);
            int height = m_StorageEntry.GetValue("Height", 0);
            // Width or height 0, the default when nothing was stored, keeps the form's own size
            // and position.
            if (width > 0 && height > 0)
            {
                // Manual start position keeps the form from being repositioned when shown over the
                // bounds set here.
                m_Parent.StartPosition = FormStartPosition.Manual;
                m_Parent.Bounds = new Rectangle(m_StorageEntry.GetValue("Left", m_Parent.Left),
                    m_StorageEntry.GetValue("Top", m_Parent.Top), width, height);
                m_NormalBounds = m_Parent.Bounds;
                // Maximizing after setting Bounds leaves the stored bounds as the ones the form
                // restores to.
                if (m_StorageEntry.GetValue("WindowState", 0) == (int)FormWindowState.Maximized)
                {
                    m_Parent.WindowState = FormWindowState.Maximized;
                }
            }
            // Raised even when no bounds were stored, but not when AutoLoad is off or no node is
            // set.
            if (LoadStateEvent != null)
            {
                LoadStateEvent(this, m_StorageEntry);
            }
        }

        private void OnParentClosed(object sender, EventArgs e)
        {
            if (m_StorageEntry == null)
            {
                return;
            }
            // Catches the final bounds in case the form is in the normal state and no event
            // recorded them.
            OnParentBoundsChanged(sender, e);
            m_StorageEntry.SetValue("Left", m_NormalBounds.Left);
            m_StorageEntry.SetValue("Top", m_NormalBounds.Top);
            m_StorageEntry.SetValue("Width", m_NormalBounds.Width);
            m_StorageEntry.SetValue("Height", m_NormalBounds.Height);
            // a minimized window comes back as a normal one
            m_StorageEntry.SetValue("WindowState", (int)(m_Parent.WindowState == FormWindowState.Maximized
                ? FormWindowState.Maximized : FormWindowState.Normal));
            // Handlers run before Save, so values they write to the node are saved as well.
            if (SaveStateEvent != null)
            {
                SaveStateEvent(this, m_StorageEntry);
            }
            if (m_AutoSave)
            {
                m_StorageEntry.Save();
            }
        }
    }
}
