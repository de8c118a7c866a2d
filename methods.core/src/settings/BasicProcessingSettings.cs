/*
 * Defines an exception that carries the form control whose input was rejected, and an abstract
 * base for a method's processing settings. The base registers the Processing category together
 * with the method id. Its CopyFrom adds nothing beyond the base copy, its Default does nothing,
 * and its Clone throws, so each concrete subclass must supply its own Clone.
 */
namespace TorreNia.LanveMex.methods.core.settings
{
    using System;
    using System.Windows.Forms;

    using TorreNia.LanveMex.methods.core;
    using TorreNia.LanveMex.methods.core.test;

    //---------------------------------------------------------------------------
    public class InvalidUserInputException : Exception
    {
        public Control m_FailingControl;
        public string m_ErrorMessage = string.Empty;
        //-------------------
        public InvalidUserInputException(Control FailingControl)
        {
            this.m_FailingControl = FailingControl;
        }
        public InvalidUserInputException(Control FailingControl, string ErrorMessage) : base(ErrorMessage)
        {
            this.m_FailingControl = FailingControl;
            this.m_ErrorMessage = ErrorMessage;
        }
    }





    public abstract class BasicProcessingSettings : BasicSettings
    {

        public BasicProcessingSettings() { }

        public BasicProcessingSettings(string method_id) 
            : base(Category.Processing, method_id) { }

        public override void CopyFrom(ISettings source)
        {
            base.CopyFrom(source);

            BasicProcessingSettings src = source as BasicProcessingSettings;

        }



        public override object Clone()
        {
            throw new NotSupportedException("Cannot clone abstract class's object!");
        }

        public override void Default() { }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {

            BasicProcessingSettings other = obj as BasicProcessingSettings;
            if (other == null)
                return false;

            // Equality is by reference only: a distinct instance with the same content compares
            // unequal.
            if ((object)other != (object)this)
                return false;

            return true;
        }

    }
}
