/*
 * Holds groups of forms in a list, found by name and created on first use by AddForm, and arranges
 * them through IArranger objects inside a rectangle that GetClientRectangle works out on each
 * call. Tile and Cascade take their arrangers from the group's own factory, TileVertically and
 * TileHorizontally use fixed ones, and Layout tiles the groups themselves. A form registered as a
 * child of another control makes that control the host whose client area wins over the workplace.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace TorreNia.LanveMex.common.gui.forms.arrangement
{
    /// <summary>
    /// Keeps forms in named groups and arranges the current group (the one whose form was activated
    /// last, else the default group) within the client area of the workplace: the MDI client of an
    /// MDI workplace, the control that hosts child (non top-level) forms, else the workplace's
    /// client area on screen. Without a workplace the program's main form serves, and without that
    /// the screen's working area.
    /// </summary>
    class Manager : IManager
    {
        /// <summary>
        /// Name used by the overloads without a group name and by the fallback for the current
        /// group.
        /// </summary>
        private const string DefaultGroupName = "default";

        private Form m_Workplace;
        /// <summary>
        /// Parent of the last non top-level form passed to AddForm; each such form replaces it, and
        /// it is used while not disposed.
        /// </summary>
        private Control m_Host;
        private List<Group> m_Groups = new List<Group>();
        private Group m_CurrentGroup;

        public void SetWorkplace(Form workPlace)
        {
            m_Workplace = workPlace;
        }

        public Form GetWorkplace()
        {
            return m_Workplace;
        }

        public Form CreateForm()
        {
            return CreateForm(DefaultGroupName);
        }

        public Form CreateForm(String groupName)
        {
            Form form = new Form();
            // Inside an MDI workplace the new form becomes an MDI child, so its bounds are
            // relative to the MdiClient.
            if (m_Workplace != null && m_Workplace.IsMdiContainer)
            {
                form.MdiParent = m_Workplace;
            }
            AddForm(groupName, form);
            return form;
        }

        public void AddForm(String groupName, Form form)
        {
            if (!form.TopLevel && form.Parent != null)
            {
                m_Host = form.Parent;
            }
            GetGroup(groupName, true).AddForm(form);
        }

        public void DeleteForm(String groupName, Form form)
        {
            // Passing false means an unknown group name leaves everything unchanged instead of
            // creating a group.
            Group group = GetGroup(groupName, false);
            if (group != null)
            {
                group.DeleteForm(form);
            }
        }

        public void AddForm(Form form)
        {
            AddForm(DefaultGroupName, form);
        }

        public void DeleteForm(Form form)
        {
            DeleteForm(DefaultGroupName, form);
        }

        public void Tile()
        {
            Group group = GetCurrentGroup();
            if (group != null)
            {
                group.Arrange(GetClientRectangle(), group.GetArrangerFactory().TileArranger());
            }
        }

        public void TileVertically()
        {
            ArrangeCurrentGroup(new VerticalTileArranger());
        }

        public void TileHorizontally()
        {
            ArrangeCurrentGroup(new GroupHorizontalTileArranger());
        }

        public void Cascade()
        {
            Group group = GetCurrentGroup();
            if (group != null)
            {
                group.Arrange(GetClientRectangle(), group.GetArrangerFactory().CascadeArranger());
            }
        }

        /// <summary>
        /// Gives each group a tile of the client area and tiles its forms within it.
        /// </summary>
        public void Layout()
        {
            // Group[] passes as IArrangable[], and the arranger tiles only the groups reporting
            // IsAvailable, in their order of creation; five such groups give two rows, the first
            // three a third of the width each and the last two half.
            new GroupTileArranger().Arrange(m_Groups.ToArray(), GetClientRectangle(), null);
        }

        public void SetVisible(bool isVisible)
        {
            foreach (Group group in m_Groups)
            {
                group.SetVisible(isVisible);
            }
        }

        public void SetVisible(String groupName, bool isVisible)
        {
            Group group = GetGroup(groupName, false);
            if (group != null)
            {
                group.SetVisible(isVisible);
            }
        }

        public void SetVisible(String groupName, Form form, bool isVisible)
        {
            Group group = GetGroup(groupName, false);
            if (group != null)
            {
                group.SetVisible(form, isVisible);
            }
        }

        internal void setCurrentGroup(Group group)
        {
            m_CurrentGroup = group;
        }

        private Group GetCurrentGroup()
        {
            // Before any group is made current this is the default group, which may not exist;
            // then the arranging methods do nothing.
            return m_CurrentGroup != null ? m_CurrentGroup : GetGroup(DefaultGroupName, false);
        }

        private void ArrangeCurrentGroup(IArranger arranger)
        {
            Group group = GetCurrentGroup();
            if (group != null)
            {
                group.Arrange(GetClientRectangle(), arranger);
            }
        }

        private Group GetGroup(String name, bool create)
        {
            foreach (Group group in m_Groups)
            {
                // Names are compared with ==, ordinal and case sensitive.
                if (group.GetName() == name)
                {
                    return group;
                }
            }
            if (!create)
            {
                return null;
            }
            Group newGroup = new Group(name, this);
            m_Groups.Add(newGroup);
            return newGroup;
        }

        private Rectangle GetClientRectangle()
        {
            if (m_Host != null && !m_Host.IsDisposed)
            {
                return m_Host.ClientRectangle;
            }
            Form workplace = m_Workplace != null ? m_Workplace : App.MainForm;
            if (workplace == null)
            {
                return Screen.PrimaryScreen.WorkingArea;
            }
            if (workplace.IsMdiContainer)
            {
                // The MdiClient's client rectangle starts at 0,0, matching the coordinates of MDI
                // children.
                foreach (Control control in workplace.Controls)
                {
                    if (control is MdiClient)
                    {
                        return control.ClientRectangle;
                    }
                }
            }
            // Top-level forms are placed in screen coordinates, so the client area is converted to
            // screen.
            return workplace.RectangleToScreen(workplace.ClientRectangle);
        }

        /// <summary>
        /// Side by side: one row with a column for each form.
        /// </summary>
        private class VerticalTileArranger : GroupTileArranger
        {
            /// <summary>
            /// One row of count columns: four forms in a 1000 wide area get 250 each at full
            /// height.
            /// </summary>
            protected override void GetClientRegion(int count, out int rows, out int columns, out int lastRowColumns)
            {
                rows = 1;
                columns = count;
                lastRowColumns = count;
            }
        }
    }
}
