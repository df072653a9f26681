// Stand-in for the Encore SQL Server transaction: snapshots the in-memory tables of Database.
using System;
using Encore.SqlServer.Contract;

namespace Encore.DAL.SqlServer
{
    /// <summary>
    /// A transaction over the in-memory tables: rollback undoes the writes made since BeginTransaction.
    /// </summary>
    public class DALTransaction : IDALTransaction
    {
        private Action restore;

        /// <summary>
        /// Takes a snapshot of the tables.
        /// </summary>
        public void BeginTransaction()
        {
            restore = Database.TakeSnapshot();
        }

        /// <summary>
        /// Keeps the writes and drops the snapshot.
        /// </summary>
        public void CommitTransaction()
        {
            restore = null;
        }

        /// <summary>
        /// Restores the tables to the snapshot.
        /// </summary>
        public void RollbackTransaction()
        {
            restore?.Invoke();
            restore = null;
        }
    }
}
