using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Ac.Gui.Forms
{
    /// <summary>
    /// Tells the user about an exception a command caught: its message in an error box, and the
    /// whole exception (type, message, stack, inner exceptions) in the trace log.
    /// </summary>
    public static class ExceptionHandler
    {
        public static void Show(Exception exception)
        {
            if (exception == null)
            {
                return;
            }
            Trace.TraceError(exception.ToString());
            var message = exception.Message;
            for (var inner = exception.InnerException; inner != null; inner = inner.InnerException)
            {
                message += Environment.NewLine + inner.Message;
            }
            MessageBox.Show(message, exception.GetType().Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
