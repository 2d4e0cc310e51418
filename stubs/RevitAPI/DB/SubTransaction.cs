// Stands in for the host's API (Autodesk.Revit.DB.SubTransaction): a nested step inside an open transaction.
using System;

namespace Autodesk.Revit.DB
{
    public class SubTransaction : IDisposable
    {
        private readonly Document _document;
        private TransactionStatus _status = TransactionStatus.Uninitialized;
        private int _undoMark;

        public SubTransaction(Document document)
        {
            _document = document ?? throw new Exceptions.ArgumentNullException(nameof(document));
        }

        public bool IsValidObject => true;

        public TransactionStatus Start()
        {
            if (_document.OpenTransaction == null)
            {
                throw new Exceptions.InvalidOperationException("A sub-transaction needs an open transaction.");
            }
            _undoMark = _document.UndoMark;
            _status = TransactionStatus.Started;
            return _status;
        }

        public TransactionStatus Commit()
        {
            EnsureStarted();
            _status = TransactionStatus.Committed;
            return _status;
        }

        public TransactionStatus RollBack()
        {
            EnsureStarted();
            _document.UndoTo(_undoMark);
            _status = TransactionStatus.RolledBack;
            return _status;
        }

        public TransactionStatus GetStatus() => _status;

        public bool HasStarted() => _status != TransactionStatus.Uninitialized;

        public bool HasEnded() => _status == TransactionStatus.Committed || _status == TransactionStatus.RolledBack;

        private void EnsureStarted()
        {
            if (_status != TransactionStatus.Started)
            {
                throw new Exceptions.InvalidOperationException("The sub-transaction has not been started.");
            }
        }

        public void Dispose()
        {
            if (_status == TransactionStatus.Started)
            {
                RollBack();
            }
        }
    }
}
