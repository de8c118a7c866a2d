/*
 * Element that lays out test questions and their answer choices from a TestChoiceInfoCollection.
 * Write-only setters place and size the question text, the optional choice text, and the question
 * and choice pictures separately, with PictureBoxSizeMode deciding how each picture fits its box.
 */
using TorreNia.LanveMex.script;
using TorreNia.LanveMex.methods.core.presentation.script.controls;
using System.Windows.Forms;
using System.Drawing;

namespace TorreNia.LanveMex.methods.core.presentation.script.interfaces
{
    public interface ITestChoicesInfo: IVisualElement
    {
        TestChoiceInfoCollection TestChoices { get; set; }
        
        bool IsRealNumeration { get; set; }
        bool IsTunnelNumeration { get; set; }

        System.Drawing.PointF TxtQstnLocation { set; }
        System.Drawing.SizeF TxtQstnSize { set; }

        /// <summary>
        /// Turns the choice text on or off; its location and size follow.
        /// </summary>
        bool IsTxtChoiceUsed { set; }
        System.Drawing.PointF TxtChoiceLocation { set; }
        System.Drawing.SizeF TxtChoiceSize { set; }

        PictureBoxSizeMode PicQstnSizeMode { set; }
        System.Drawing.PointF PicQstnLocation { set; }
        System.Drawing.SizeF PicQstnSize { set; }

        PictureBoxSizeMode PicChoiceSizeMode { set; }
        System.Drawing.PointF PicChoiceLocation { set; }
        System.Drawing.SizeF PicChoiceSize { set; }
    }
}
