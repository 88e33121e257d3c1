/*
 * Forwards trace output to the shared log window, indenting each message by two spaces per trace
 * indent level.
 */
using System.Diagnostics;

namespace ObveTro.Classes
{
#region class Listener

public class LogListener : TraceListener
{
    public override void Write(string message)
    {
                NET.LogForm.Instance.AddLogMsg("".PadLeft(IndentLevel * 2, ' ') + message);
    }

    public override void WriteLine(string message)
    {
                NET.LogForm.Instance.AddLogMsg("".PadLeft(IndentLevel * 2, ' ') + message);
    }
}
#endregion
}
