// Stands in for the host's API (Autodesk.Revit.DB.Transaction, TransactionStatus): one open transaction at a time per
// document; RollBack undoes what changed since Start: elements added and deleted, parameter values, locations,
// extensible-storage entities and join/cut relations.
using System;

namespace Autodesk.Revit.DB
{
    public class Transaction : IDisposable
    {
        private readonly Document _document;
        private TransactionStatus _status = TransactionStatus.Uninitialized;
        private string _name;
        private int _undoMark;

        public Transaction(Document document, string name)
        {
            _document = document ?? throw new Exceptions.ArgumentNullException(nameof(document));
            _name = name;
        }

        public TransactionStatus Start()
        {
            if (string.IsNullOrEmpty(_name))
            {
                throw new Exceptions.InvalidOperationException("The transaction has no name.");
            }
            if (_status == TransactionStatus.Started)
            {
                throw new Exceptions.InvalidOperationException("The transaction has already been started.");
            }
            if (_document.OpenTransaction != null)
            {
                throw new Exceptions.InvalidOperationException("Another transaction is open in the document.");
            }
            _document.OpenTransaction = this;
            _undoMark = _document.UndoMark;
            _status = TransactionStatus.Started;
            return _status;
        }

        public TransactionStatus Start(string name)
        {
            _name = name;
            return Start();
        }

        /// <summary>
        /// The status here is always Committed because this stub runs no regeneration or failure
        /// handling; the host's Commit does both and can return another status, such as RolledBack.
        /// </summary>
        public TransactionStatus Commit()
        {
            EnsureStarted();
            _document.OpenTransaction = null;
            _document.ForgetUndo();
            _status = TransactionStatus.Committed;
            return _status;
        }

        public TransactionStatus RollBack()
        {
            EnsureStarted();
            _document.UndoTo(_undoMark);
            _document.OpenTransaction = null;
            _document.ForgetUndo();
            _status = TransactionStatus.RolledBack;
            return _status;
        }

        public TransactionStatus GetStatus() => _status;

        public string GetName() => _name;

        private void EnsureStarted()
        {
            if (_status != TransactionStatus.Started)
            {
                throw new Exceptions.InvalidOperationException("The transaction has not been started.");
            }
        }

        /// <summary>A transaction left open is rolled back, as the host does.</summary>
        public void Dispose()
        {
            if (_status == TransactionStatus.Started)
            {
                RollBack();
            }
        }
    }

    public enum TransactionStatus
    {
        Uninitialized = 0,
        Started = 1,
        RolledBack = 2,
        Committed = 3,
        Pending = 4,
        Error = 5,
        Proceed = 6,
    }
}
