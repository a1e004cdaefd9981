using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;

namespace Swift.OBSARIX.ListService.Data.Abstract
{
    /// <summary>
    /// The <see cref="DataObjectTransaction"/> class provides a wrapper
    /// for <see cref="SqlTransaction"/> instances.
    /// </summary>
    internal class DataObjectTransaction
    {
        #region Private Fields:

        /// <summary>
        /// The <see cref="oSqlTransactions"/> property is a stack of SQL Server
        /// transactions used to support nesting: the connection's one
        /// transaction, once for each nested level.
        /// </summary>
        private Stack<SqlTransaction> oSqlTransactions;

        /// <summary>
        /// The <see cref="oConnection"/> property is an open database
        /// connection for the transaction.
        /// </summary>
        private SqlConnection oConnection;

        /// <summary>
        /// The <see cref="oThread"/> indicates the thread for the transaction.
        /// </summary>
        private Thread oThread;

        #endregion Private Fields:

        #region Public Properties:

        /// <summary>
        /// The <see cref="Count"/> property is a public getter property that
        /// returns the number of transactions that have been defined. This
        /// property is used for nesting and indicates whether to remove
        /// the transaction entity from the thread map.
        /// </summary>
        public int Count
        {
            get
            {
                return this.oSqlTransactions.Count;
            }
        }

        /// <summary>
        /// The <see cref="Connection"/> property is a getter property
        /// that returns the connection of this transaction.
        /// </summary>
        public SqlConnection Connection
        {
            get
            {
                return this.oConnection;
            }
        }

        /// <summary>
        /// The <see cref="PeekTransaction"/> property is a getter property
        /// that returns the SQL transaction at the top of the stack.
        /// </summary>
        public SqlTransaction PeekTransaction
        {
            get
            {
                return this.oSqlTransactions.Count > 0 ?
                    this.oSqlTransactions.Peek() : null;
            }
        }

        /// <summary>
        /// The <see cref="PopTransaction"/> property is a getter property
        /// that returns the SQL transaction at the top of the stack and
        /// removing it.
        /// </summary>
        public SqlTransaction PopTransaction
        {
            get
            {
                return this.oSqlTransactions.Count > 0 ?
                    this.oSqlTransactions.Pop() : null;
            }
        }

        #endregion Public Properties:

        #region Constructors and Finalizers:

        /// <summary>
        /// The <see cref="DataObjectTransaction"/> constructor initializes
        /// member variables and the first transaction.
        /// </summary>
        public DataObjectTransaction(string sConnectionString, Thread oThread)
        {
            // Opens the connection and begins the outermost level here, so Count is 1 once the
            // constructor returns.
            this.oThread = oThread;
            this.oSqlTransactions = new Stack<SqlTransaction>();
            this.oConnection = new SqlConnection(sConnectionString);
            this.oConnection.Open();
            this.Begin();
        }

        #endregion Constructors and Finalizers:

        #region Transaction Methods:

        /// <summary>
        /// The <see cref="Begin"/> method creates an additional (nested)
        /// level: the SQL Server transaction, or a save point within it,
        /// since a connection does not support parallel transactions.
        /// </summary>
        public void Begin()
        {
            // After the last Commit or Rollback closes the connection, Begin pushes nothing, so
            // one instance serves one outermost transaction.
            if (this.oConnection != null &&
                this.oConnection.State == ConnectionState.Open)
            {
                SqlTransaction oSqlTransaction = this.PeekTransaction;

                if (oSqlTransaction != null)
                {
                    // Save point names follow the stack depth. With the real transaction at depth
                    // 1, the next Begin saves "Nested1" and pushes the same transaction again
                    // (depth 2). A Rollback at depth 2 pops to 1 and rolls back to "Nested1".
                    oSqlTransaction.Save("Nested" + this.oSqlTransactions.Count);
                }
                else
                {
                    oSqlTransaction = this.oConnection.BeginTransaction();
                }

                this.oSqlTransactions.Push(oSqlTransaction);
            }
        }

        /// <summary>
        /// The <see cref="Commit"/> method commits changes that have been made
        /// by the top nested level SQL transaction (a nested level leaves them
        /// to the level below), closing the connection once no transactions
        /// remain.
        /// </summary>
        public void Commit()
        {
            SqlTransaction oSqlTransaction;

            // Only the outermost level commits. Popping a nested level leaves its work inside the
            // enclosing transaction, to be committed or rolled back with it.
            if ((oSqlTransaction = this.PopTransaction) != null &&
                this.oSqlTransactions.Count == 0)
            {
                oSqlTransaction.Commit();
            }

            // The connection closes only once the outermost level has been popped.
            if (this.oSqlTransactions.Count == 0)
            {
                this.oConnection.Close();
            }
        }

        /// <summary>
        /// The <see cref="Rollback"/> method rolls back changes that have been
        /// made by the top nested level SQL transaction, closing the connection
        /// once no transactions remain.
        /// </summary>
        public void Rollback()
        {
            SqlTransaction oSqlTransaction;

            if ((oSqlTransaction = this.PopTransaction) != null)
            {
                if (this.oSqlTransactions.Count > 0)
                {
                    // After Pop, Count equals the depth at which this level's save point was
                    // taken, so this names the matching save point.
                    oSqlTransaction.Rollback("Nested" + this.oSqlTransactions.Count);
                }
                else
                {
                    // Rolling back the outermost transaction also discards every nested level.
                    oSqlTransaction.Rollback();
                }
            }

            if (this.oSqlTransactions.Count == 0)
            {
                this.oConnection.Close();
            }
        }

        #endregion Transaction Methods:
    }
}
