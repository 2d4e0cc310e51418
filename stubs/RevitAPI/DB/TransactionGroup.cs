// Stands in for the host's API (Autodesk.Revit.DB.TransactionGroup): groups transactions; RollBack undoes them all.
using System;

namespace Autodesk.Revit.DB
{
    public class TransactionGroup : IDisposable
    {
        private readonly Document _document;
        private TransactionStatus _status = TransactionStatus.Uninitialized;
        private string _name;
        private int _undoMark;
        private TransactionGroup _outer;

        public TransactionGroup(Document document)
            : this(document, null)
        {
        }

        public TransactionGroup(Document document, string name)
        {
            _document = document ?? throw new Exceptions.ArgumentNullException(nameof(document));
            _name = name;
        }

        public bool IsValidObject => true;

        public TransactionStatus Start()
        {
            if (_document.OpenTransaction != null)
            {
                throw new Exceptions.InvalidOperationException("A transaction group cannot start inside an open transaction.");
            }
            _outer = _document.OpenGroup;
            _document.OpenGroup = this;
            _undoMark = _document.UndoMark;
            _status = TransactionStatus.Started;
            return _status;
        }

        public TransactionStatus Start(string name)
        {
            _name = name;
            return Start();
        }

        public TransactionStatus Commit()
        {
            return End(TransactionStatus.Committed);
        }

        public TransactionStatus Assimilate()
        {
            return End(TransactionStatus.Committed);
        }

        public TransactionStatus RollBack()
        {
            EnsureStarted();
            _document.UndoTo(_undoMark);
            return End(TransactionStatus.RolledBack);
        }

        private TransactionStatus End(TransactionStatus status)
        {
            EnsureStarted();
            if (_document.OpenTransaction != null)
            {
                throw new Exceptions.InvalidOperationException("A transaction is still open in the group.");
            }
            _document.OpenGroup = _outer;
            _document.ForgetUndo();
            _status = status;
            return _status;
        }

        public TransactionStatus GetStatus() => _status;

        public bool HasStarted() => _status != TransactionStatus.Uninitialized;

        public bool HasEnded() => _status == TransactionStatus.Committed || _status == TransactionStatus.RolledBack;

        public string GetName() => _name;

        public void SetName(string name) => _name = name;

        public bool IsFailureHandlingForcedModal { get; set; }

        private void EnsureStarted()
        {
            if (_status != TransactionStatus.Started)
            {
                throw new Exceptions.InvalidOperationException("The transaction group has not been started.");
            }
        }

        public void Dispose()
        {
            if (_status == TransactionStatus.Started && _document.OpenTransaction == null)
            {
                RollBack();
            }
        }
    }
}
