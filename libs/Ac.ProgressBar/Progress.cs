using System;

namespace Ac.ProgressBar
{
    /// <summary>
    /// The one progress indicator of a long command. The command shows it with a title, writes
    /// the current step as a comment, checks WasTerminatedByUser between steps and hides it at the
    /// end. Every change is reported on the console (the host's output), so a run shows which step
    /// it is at; a cancel request, made through the cancel button while it is offered, is kept
    /// until the progress is closed.
    /// </summary>
    public static class Progress
    {
        private static readonly object _sync = new object();
        private static string _title = string.Empty;
        private static string _comment = string.Empty;
        private static bool _isShown;
        private static bool _isCancelButtonShown;
        private static bool _wasTerminatedByUser;
        private static bool _isIndeterminate;

        /// <summary>
        /// Raised after every change of the progress, with the text it reports.
        /// </summary>
        public static event EventHandler<string> Reported;

        /// <summary>
        /// True while the progress is shown.
        /// </summary>
        public static bool IsShown
        {
            get { lock (_sync) { return _isShown; } }
        }

        /// <summary>
        /// True once the user pressed the cancel button; stays true until the progress is closed.
        /// </summary>
        public static bool WasTerminatedByUser
        {
            get { lock (_sync) { return _wasTerminatedByUser; } }
        }

        /// <summary>
        /// True while the cancel button is offered.
        /// </summary>
        public static bool IsCancelButtonShown
        {
            get { lock (_sync) { return _isCancelButtonShown; } }
        }

        /// <summary>
        /// The title the progress was shown with.
        /// </summary>
        public static string Title
        {
            get { lock (_sync) { return _title; } }
        }

        /// <summary>
        /// The step written last.
        /// </summary>
        public static string Comment
        {
            get { lock (_sync) { return _comment; } }
        }

        /// <summary>
        /// Shows the progress with a new title. An indeterminate progress runs without a known end.
        /// A new title starts a new run: the comment and an earlier cancel request are cleared.
        /// </summary>
        public static void Show(string title, bool isIndeterminate)
        {
            lock (_sync)
            {
                _title = title ?? string.Empty;
                _comment = string.Empty;
                _wasTerminatedByUser = false;
                _isIndeterminate = isIndeterminate;
                _isShown = true;
            }
            Report("shown");
        }

        /// <summary>
        /// Shows the progress again with the title and comment it had when it was hidden
        /// (Hide(false) hides it while a message box is up).
        /// </summary>
        public static void Show(bool isIndeterminate)
        {
            lock (_sync)
            {
                _isIndeterminate = isIndeterminate;
                _isShown = true;
            }
            Report("shown");
        }

        /// <summary>
        /// Hides the progress. When close is true the run is over: title, comment, the cancel
        /// button and a cancel request are cleared; when false it is only hidden for a moment and
        /// Show(bool) brings it back as it was.
        /// </summary>
        public static void Hide(bool close)
        {
            lock (_sync)
            {
                _isShown = false;
            }
            Report(close ? "closed" : "hidden");
            if (close)
            {
                lock (_sync)
                {
                    _title = string.Empty;
                    _comment = string.Empty;
                    _isCancelButtonShown = false;
                    _wasTerminatedByUser = false;
                }
            }
        }

        /// <summary>
        /// Writes the current step under the title.
        /// </summary>
        public static void SetComment(string comment)
        {
            lock (_sync)
            {
                _comment = comment ?? string.Empty;
            }
            Report(null);
        }

        /// <summary>
        /// Offers the cancel button, so the user can stop the command.
        /// </summary>
        public static void ShowCancelButton()
        {
            lock (_sync)
            {
                _isCancelButtonShown = true;
            }
        }

        /// <summary>
        /// Takes the cancel button away: the command runs to its end.
        /// </summary>
        public static void HideCancelButton()
        {
            lock (_sync)
            {
                _isCancelButtonShown = false;
            }
        }

        /// <summary>
        /// What the cancel button does: asks the running command to stop. Returns false when no
        /// cancel button is offered, so nothing was asked.
        /// </summary>
        public static bool Cancel()
        {
            lock (_sync)
            {
                if (!_isShown || !_isCancelButtonShown)
                {
                    return false;
                }
                _wasTerminatedByUser = true;
            }
            Report("cancelled by the user");
            return true;
        }

        private static void Report(string state)
        {
            string text;
            lock (_sync)
            {
                text = "[progress] " + _title;
                if (_comment.Length > 0)
                {
                    text += ": " + _comment;
                }
                if (state != null)
                {
                    text += " (" + state + (_isIndeterminate && state == "shown" ? ", running" : "") + ")";
                }
            }
            Console.WriteLine(text);
            Reported?.Invoke(null, text);
        }
    }
}
