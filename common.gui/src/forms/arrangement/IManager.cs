using System;
using System.Windows.Forms;


namespace TorreNia.LanveMex.common.gui.forms.arrangement
{
    /// <summary>
    /// Places forms in named groups on one workplace form and arranges or shows them.
    /// </summary>
    public interface IManager
    {
        //main form
        void SetWorkplace(Form workPlace);
        Form GetWorkplace();
        
        //creating MDI child form and attach it to main form
        Form CreateForm();
        
        //creating MDI form and attach it to group window with name
        Form CreateForm(String groupName);
        
        //add/remove existing forms
        void AddForm(String groupName, Form form);
        void DeleteForm(String groupName, Form form);
        
        //add/remove in default group
        void AddForm(Form form);
        void DeleteForm(Form form);
        
        //arrange forms
        void Tile();
        void TileVertically();
        void TileHorizontally();
        void Cascade();
        /// <summary>
        /// Rearranges the groups within the workplace.
        /// </summary>
        void Layout();
        
        //set visible/unvisible forms
        void SetVisible(bool isVisible);
        void SetVisible(String groupName, bool isVisible);
        /// <summary>
        /// Only changes the given form, and only if it belongs to the named group.
        /// </summary>
        void SetVisible(String groupName, Form form, bool isVisible);
    }
}
