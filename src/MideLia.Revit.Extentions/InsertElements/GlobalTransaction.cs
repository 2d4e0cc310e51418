using Autodesk.Revit.DB;

namespace MideLia.Revit.Extentions.InsertElements
{
    /// <summary>
    /// The transaction a long command runs its whole work in. Steps that need the model
    /// committed so far (regenerated geometry, coping, services that open their own
    /// sub-transactions) commit it and carry on in a new one of the same name.
    /// </summary>
    public static class GlobalTransaction
    {
        /// <summary>The running transaction of the command, or null when the command set none.</summary>
        public static Autodesk.Revit.DB.Transaction Transaction { get; set; }

        /// <summary>
        /// Commits the running transaction and starts it again under the same name. Nothing happens
        /// when no transaction is set or it is not running.
        /// </summary>
        public static void CommitTransactionWallPlus()
        {
            if (Transaction == null || Transaction.GetStatus() != TransactionStatus.Started)
            {
                return;
            }
            var name = Transaction.GetName();
            Transaction.Commit();
            Transaction.Start(name);
        }
    }
}
