namespace Encore.SqlServer.Contract
{
    /// <summary>
    /// A database transaction.
    /// </summary>
    public interface IDALTransaction
    {
        /// <summary>
        /// Begins the transaction.
        /// </summary>
        void BeginTransaction();

        /// <summary>
        /// Commits the transaction.
        /// </summary>
        void CommitTransaction();

        /// <summary>
        /// Rolls the transaction back.
        /// </summary>
        void RollbackTransaction();
    }
}
