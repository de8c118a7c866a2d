/*
 * Builds one instance of each program state and hands them all the same MainForm and
 * ProgramContext, so every state works on shared form and context objects. The instances live as
 * long as this holder, and the read-only properties always return those same objects rather than
 * new ones.
 */
using System.Drawing.Imaging;

namespace TorreNia.LanveMex.shell.personal.states
{
    class AllStates
    {
        ExitingState m_ExitingState;
        LoggedInState m_LoggedInState;
        DefaultState m_DefaultState;
        NullState m_NullState;
        PresentationState m_PresentationState;
        InspectionState m_InspectionState;

        public AllStates(MainForm MainForm, ProgramContext Context)
        {
            // PresentationState has to be created first because InspectionState takes its
            // PresentationHelper; moving this line below the next would read from a null field and
            // throw.
            m_PresentationState = new PresentationState(MainForm, Context);
            m_InspectionState = new InspectionState(MainForm, Context, m_PresentationState.PresentationHelper);
            m_DefaultState = new DefaultState(MainForm, Context);
            m_LoggedInState = new LoggedInState(MainForm, Context);
            // NullState is the only state built without the form or context.
            m_NullState = new NullState();
            m_ExitingState = new ExitingState(MainForm, Context);
        }

        public ExitingState ExitingState
        {
            get { return m_ExitingState; }
        }

        public LoggedInState LoggedInState
        {
            get { return m_LoggedInState; }
        }

        public DefaultState DefaultState
        {
            get { return m_DefaultState; }
        }

        public NullState NullState
        {
            get { return m_NullState; }
        }

        public PresentationState PresentationState
        {
            get { return m_PresentationState; }
        }

        public InspectionState InspectionState
        {
            get { return m_InspectionState; }
        }
    }
}
