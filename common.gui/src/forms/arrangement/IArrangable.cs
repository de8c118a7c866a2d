using System.Drawing;

namespace TorreNia.LanveMex.common.gui.forms.arrangement
{
    /// <summary>
    /// Something that can be laid out inside a client rectangle, either one window or a container
    /// of windows.
    /// </summary>
    public interface IArrangable
    {
        /// <summary>
        /// "Sets the <CODE> IArrangerFactory</CODE> object for the current object instance."
        /// </summary>
        /// <param name="arrangerFactory">IArrangerFactory - a new IArrangerFactory instance</param>
        void SetArrangerFactory(IArrangerFactory arrangerFactory);
        
        /// <summary>
        /// function: Gets the <CODE>IArrangerFactory</CODE> object associated with the current object
        /// instance.
        /// </summary>
        /// <returns>IArrangerFactory - the <CODE>IArrangerFactory</CODE> object</returns>
        IArrangerFactory GetArrangerFactory();
        
        /// <summary>
        /// function: Checks if the object is available.</summary>
        /// <returns>boolean: true if the object is available</returns>
        bool IsAvailable();
        
        /// <summary>
        /// procedure: Arranges the object according to the specified parameters.</summary>
        /// <remarks>
        /// Note: This second-order function has to call arranger's <CODE>Arrange</CODE> method
        /// with an array of objects to arrange as a first parameter, clientRect as second and passed
        /// arrangable context object as a third.</remarks>
        /// <param name="clientRect">Rectangle - a rectangle, which represents carrier's client zone</param>
        /// <param name="arranger">IArranger - carrier's arranger (with desired arrangement policy)</param>
        void Arrange(Rectangle clientRect, IArranger arranger);

    }
}
