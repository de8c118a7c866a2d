/*
 * A control that holds an assigned method, exposes its Control, raises start and cancel events,
 * and can be forced to start.
 */
using System;
using System.Windows.Forms;

using TorreNia.LanveMex.shell.physio.common.assignment;

namespace TorreNia.LanveMex.shell.personal.helpers
{
    internal interface ITestStartControl
    {
        AssignedMethodInfo Ami { get; set; }
        event EventHandler  StartPressed;
        event EventHandler  CancelPressed;
        Control Control { get; }
        void ForceStart();
    }
}
