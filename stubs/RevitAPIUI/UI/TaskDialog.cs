// Stands in for the host's API (Autodesk.Revit.UI.TaskDialog, TaskDialogResult, TaskDialogCommonButtons,
// TaskDialogCommandLinkId): prints the dialog to the console and answers with the answer the caller
// queued (QueuedAnswers), else its default button.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// Revit's TaskDialog also has MainContent, FooterText, ExpandedContent and DefaultButton; this
    /// stub has only Title, MainInstruction and CommonButtons.
    /// </summary>
    public class TaskDialog : IDisposable
    {
        private readonly List<KeyValuePair<TaskDialogCommandLinkId, string>> _commandLinks = new List<KeyValuePair<TaskDialogCommandLinkId, string>>();

        public TaskDialog(string title)
        {
            Title = title;
        }

        public string Title { get; set; }
        public string MainInstruction { get; set; }
        public TaskDialogCommonButtons CommonButtons { get; set; } = TaskDialogCommonButtons.None;

        /// <summary>The answers the caller (the example host or a test) gives the next dialogs shown, in turn.</summary>
        public static Queue<TaskDialogResult> QueuedAnswers { get; } = new Queue<TaskDialogResult>();

        public void AddCommandLink(TaskDialogCommandLinkId id, string mainContent)
        {
            _commandLinks.Add(new KeyValuePair<TaskDialogCommandLinkId, string>(id, mainContent));
        }

        /// <summary>Prints the dialog and answers: the queued answer, else the first command link, else the first common button (OK,
        /// Yes, Retry, No, Cancel, Close), else Close.</summary>
        public TaskDialogResult Show()
        {
            Console.WriteLine("[TaskDialog] " + Title);
            if (!string.IsNullOrEmpty(MainInstruction))
            {
                Console.WriteLine("  " + MainInstruction);
            }
            foreach (var link in _commandLinks)
            {
                Console.WriteLine("  [" + link.Key + "] " + link.Value);
            }
            var answer = QueuedAnswers.Count > 0 ? QueuedAnswers.Dequeue() : DefaultAnswer();
            Console.WriteLine("  -> " + answer);
            return answer;
        }

        /// <summary>
        /// Revit waits for the user to answer; this stub answers itself in the order below and has
        /// no DefaultButton to change that choice.
        /// </summary>
        private TaskDialogResult DefaultAnswer()
        {
            if (_commandLinks.Count > 0)
            {
                return (TaskDialogResult)(int)_commandLinks[0].Key;
            }
            var order = new[]
            {
                new KeyValuePair<TaskDialogCommonButtons, TaskDialogResult>(TaskDialogCommonButtons.Ok, TaskDialogResult.Ok),
                new KeyValuePair<TaskDialogCommonButtons, TaskDialogResult>(TaskDialogCommonButtons.Yes, TaskDialogResult.Yes),
                new KeyValuePair<TaskDialogCommonButtons, TaskDialogResult>(TaskDialogCommonButtons.Retry, TaskDialogResult.Retry),
                new KeyValuePair<TaskDialogCommonButtons, TaskDialogResult>(TaskDialogCommonButtons.No, TaskDialogResult.No),
                new KeyValuePair<TaskDialogCommonButtons, TaskDialogResult>(TaskDialogCommonButtons.Cancel, TaskDialogResult.Cancel),
                new KeyValuePair<TaskDialogCommonButtons, TaskDialogResult>(TaskDialogCommonButtons.Close, TaskDialogResult.Close),
            };
            foreach (var pair in order)
            {
                if ((CommonButtons & pair.Key) != 0)
                {
                    return pair.Value;
                }
            }
            return TaskDialogResult.Close;
        }

        public static TaskDialogResult Show(string title, string mainInstruction)
        {
            return new TaskDialog(title) { MainInstruction = mainInstruction, CommonButtons = TaskDialogCommonButtons.Close }.Show();
        }

        /// <summary>
        /// Releases nothing in this stub, while Revit's TaskDialog frees its native object here.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public enum TaskDialogResult
    {
        None = 0,
        Ok = 1,
        Cancel = 2,
        Retry = 4,
        Yes = 6,
        No = 7,
        Close = 8,
        CommandLink1 = 1001,
        CommandLink2 = 1002,
        CommandLink3 = 1003,
        CommandLink4 = 1004,
    }

    [Flags]
    public enum TaskDialogCommonButtons
    {
        None = 0,
        Ok = 1,
        Yes = 2,
        No = 4,
        Cancel = 8,
        Retry = 16,
        Close = 32,
    }

    public enum TaskDialogCommandLinkId
    {
        CommandLink1 = 1001,
        CommandLink2 = 1002,
        CommandLink3 = 1003,
        CommandLink4 = 1004,
    }
}
