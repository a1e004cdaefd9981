using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;

namespace Swift.OBSARIX.ListService.Data.Abstract
{
    /// <summary>
    /// The <see cref="DataObject"/> class is an abstract base class for data
    /// objects that may be read to or written from a SQL Server data
    /// repository, respectively. The class defines read operations (delegates)
    /// for both list and single element presence which yield data
    /// object instances based on row results from a data table collection.
    /// Protected methods are provided for database interactions that
    /// derived classes may utilize for obtaining data object instances from
    /// the SQL Server database repository as well as performing update and
    /// delete operations.
    /// </summary>
    [Serializable]
    public abstract class DataObject
    {
        #region Protected and Private Fields:

        /// <summary>
        /// The <see cref="_bIsDirty"/> property indicates whether the data
        /// object has some unwritten data (requiring an update).
        /// </summary>
        protected bool _bIsDirty;

        /// <summary>
        /// The <see cref="_bIsCreating"/> property indicates whether the data
        /// object is in the process of having its data written (being created).
        /// </summary>
        protected bool _bIsCreating;

        /// <summary>
        /// The <see cref="_bIsUpdating"/> property indicates whether the data
        /// object is in the process of having its data updated.
        /// </summary>
        protected bool _bIsUpdating;

        /// <summary>
        /// The <see cref="_bIsDeleting"/> property indicates whether the data
        /// object is in the process of being removed from the data repository.
        /// </summary>
        protected bool _bIsDeleting;

        /// <summary>
        /// The <see cref="sConnectionString"/> property indicates the database
        /// connection string to be used in connecting to the database
        /// repository to read from and write to data objects.
        /// </summary>
        private static string sConnectionString =
            System.Configuration.ConfigurationManager.
            AppSettings["swift:obsarix:listservice:data:sql"];

        /// <summary>
        /// The <see cref="iTimeoutSeconds"/> property indicates the default
        /// timeout, in seconds, for SQL Server based operations.
        /// </summary>
        private static int iTimeoutSeconds =
            System.Configuration.ConfigurationManager.
            AppSettings["swift:obsarix:listservice:data:sql:timeout"] != null ?
            int.Parse(
                System.Configuration.ConfigurationManager.
                AppSettings["swift:obsarix:listservice:data:sql:timeout"]) : 30;

        /// <summary>
        /// The <see cref="oDataQualifiers"/> property is a list of data
        /// qualifiers that will be invoked as data objects are read from the
        /// database repository and instantiated into the result set collections
        /// within the <see cref="T:DataObject"/> Read* methods.
        /// </summary>
        private static List<IDataQualifier> oDataQualifiers =
            new List<IDataQualifier>();

        /// <summary>
        /// The <see cref="oDataQualifierLock"/> property provides
        /// synchronization support for the <see cref="oDataQualifiers"/>
        /// property across multiple threads.
        /// </summary>
        private static ReaderWriterLock oDataQualifierLock =
            new ReaderWriterLock();

        /// <summary>
        /// The <see cref="oThreadDataObjectTransactions"/> property is a map
        /// of threads to data objects.
        /// </summary>
        private static SortedDictionary<int, DataObjectTransaction>
            oThreadDataObjectTransactions =
                new SortedDictionary<int, DataObjectTransaction>();

        #endregion Protected and Private Fields:

        #region Public Properties:

        /// <summary>
        /// The <see cref="_IsDirty"/> property is a public getter property
        /// for accessing the different data object changes tracking member.
        /// </summary>
        public bool _IsDirty
        {
            get
            {
                return this._bIsDirty;
            }
        }

        /// <summary>
        /// The <see cref="_IsCreating"/> property is a public getter property
        /// for accessing the different data object changes tracking member.
        /// </summary>
        public bool _IsCreating
        {
            get
            {
                return this._bIsCreating;
            }
        }

        /// <summary>
        /// The <see cref="_IsUpdating"/> property is a public getter property
        /// for accessing the different data object changes tracking member.
        /// </summary>
        public bool _IsUpdating
        {
            get
            {
                return this._bIsUpdating;
            }
        }

        /// <summary>
        /// The <see cref="_IsDeleting"/> property is a public getter property
        /// for accessing the different data object changes tracking member.
        /// </summary>
        public bool _IsDeleting
        {
            get
            {
                return this._bIsDeleting;
            }
        }

        /// <summary>
        /// The <see cref="ConnectionString"/> property is a public getter,
        /// setter property for accessing the target database connection
        /// string.
        /// </summary>
        public static string ConnectionString
        {
            get
            {
                // Read each time a connection or a new per-thread transaction is created. A change
                // affects later calls only.
                return DataObject.sConnectionString;
            }
            set
            {
                DataObject.sConnectionString = value;
            }
        }

        /// <summary>
        /// The <see cref="TimeoutSeconds"/> property is a public getter,
        /// setter property for accessing the (SQL Server) data connection
        /// timeout, in seconds.
        /// </summary>
        public static int TimeoutSeconds
        {
            get
            {
                // Applied to each command as it is built, so a change takes effect on the next
                // command.
                return DataObject.iTimeoutSeconds;
            }
            set
            {
                DataObject.iTimeoutSeconds = value;
            }
        }

        /// <summary>
        /// The <see cref="DataObjectTransaction"/> property is a private
        /// getter property used to acquire the data object transaction
        /// information for the current thread.
        /// </summary>
        private static DataObjectTransaction DataObjectTransaction
        {
            get
            {
                DataObjectTransaction oDataObjectTransaction;

                // Uses the same lock object as Begin, Commit and Rollback. Lookup is by
                // ManagedThreadId, so a transaction is visible only on the thread that began it.
                // Work on another thread runs on its own connection, outside the transaction.
                lock (DataObject.oThreadDataObjectTransactions)
                {
                    return DataObject.oThreadDataObjectTransactions.TryGetValue
                        (Thread.CurrentThread.ManagedThreadId,
                        out oDataObjectTransaction) ? oDataObjectTransaction : null;
                }
            }
        }

        #endregion Public Properties:

        #region Protected or Private Methods:

        /// <summary>
        /// The <see cref="DataObject"/> default constructor initializes
        /// member variables of the <see cref="DataObject"/> class.
        /// </summary>
        protected DataObject()
        {
        }

        /// <summary>
        /// The <see cref="Create"/> method writes a new data object instance
        /// to a database repository and returns the auto-increment identity
        /// value input as a result of the creation.
        /// </summary>
        /// <param name="sProcedureName">Procedure name to be executed.</param>
        /// <param name="oSqlParameters">SQL parameter objects to be
        /// passed to the input parameters of the procedure call.</param>
        /// <param name="oType">The data object type that has been
        /// modified (to invalidate cache address set).</param>
        /// <returns>The new auto-increment identity
        /// value of the data object input.
        /// </returns>
        protected static int Create
            (string sProcedureName, SqlParameter[] oSqlParameters, Type oType)
        {
            // The procedure must return the new identity in the first column of the first row.
            // ExecuteScalar returns null when no row comes back, and then ToString throws here.
            int iCreationId = int.Parse(
                DataObject.ExecuteScalar
                (sProcedureName, oSqlParameters).ToString());

            // Clears every entry keyed by oType's short name, so later reads of that type
            // re-query. This happens as soon as the procedure returns, whether or not a
            // surrounding transaction later commits. Entries cached under other types are
            // untouched even if they read the same tables.
            DataCache.ClearCachedDataObject(oType);

            return iCreationId;
        }

        /// <summary>
        /// <see cref="ReadObject&lt;T&gt;(string,SqlParameter[],DataObject.InstantiateDelegate&lt;T&gt;)"/>
        /// </summary>
        protected static T ReadObject<T>
            (string sProcedureName,
            SqlParameter[] oSqlParameters,
            DataObject.InstantiateDelegate<T> oInstantiate)
            where T : DataObject
        {
            // Qualification is on by default.
            return DataObject.ReadObject<T>
                (sProcedureName, oSqlParameters, oInstantiate, true);
        }

        /// <summary>
        /// The <see cref="ReadObject&lt;T&gt;(string,SqlParameter[],DataObject.InstantiateDelegate&lt;T&gt;,bool)"/>
        /// method executes the stored procedure call consisting of the
        /// procedure name to be executed (as well as the data object type
        /// "token" in "method qualified dispatch style") and input parameters
        /// to be passed into the stored procedure.  An instance of type
        /// <see cref="T"/> will be instantiated from the best result set given.
        /// Not all data object instances require this behavior.
        /// </summary>
        /// <param name="sProcedureName">Procedure name to be executed.</param>
        /// <param name="oSqlParameters">SQL parameter objects to be
        /// passed to the input parameters of the procedure call.</param>
        /// <param name="oInstantiate">The instantiation delegate to use
        /// on each result row of the data set.</param>
        /// <param name="bAutoQualify">Indicates whether to auto-qualify data.</param>
        protected static T ReadObject<T>
            (string sProcedureName,
            SqlParameter[] oSqlParameters,
            DataObject.InstantiateDelegate<T> oInstantiate,
            bool bAutoQualify) where T : DataObject
        {
            Type oType = typeof(T);
            // Uses the same key as ReadObjects for the same procedure, parameters and T. Whatever
            // is stored there is cast with as, so a cached T[] reads as null here.
            T oDataObject =
                DataCache.GetCachedDataObject
                (sProcedureName, oSqlParameters, oType) as T;

            if (oDataObject == null)
            {
                // Passing false makes qualification run once, at 1054, rather than also inside
                // ReadObjects. ReadObjects caches the whole T[] under the shared key, and on later
                // calls serves that array from the cache.
                T[] oDataObjects =
                    DataObject.ReadObjects<T>
                    (sProcedureName, oSqlParameters, oInstantiate, false);

                // With no rows, oDataObject stays null. Qualifiers then receive null, and null is
                // returned.
                if (oDataObjects.Length > 0)
                {
                    oDataObject = oDataObjects[0];

                    // The key usually already holds the array stored by ReadObjects, so this add
                    // is ignored as a duplicate. The single-object path is normally served by
                    // taking element 0 of the cached array.
                    DataCache.AddCachedDataObject
                        (sProcedureName,
                        oSqlParameters,
                        oDataObject,
                        oType);
                }
            }

            // Qualification runs on cached and freshly read objects alike, after caching. The
            // cache therefore always holds unqualified data, and qualifiers see every read.
            if (bAutoQualify)
            {
                oDataObject = DataObject.QualifyObject<T>
                    (oDataObject, sProcedureName, oSqlParameters);
            }

            return oDataObject;
        }

        /// <summary>
        /// <see cref="ReadObjects&lt;T&gt;(string,SqlParameter[],DataObject.InstantiateDelegate&lt;T&gt;)"/>
        /// </summary>
        protected static T[] ReadObjects<T>
            (string sProcedureName,
            SqlParameter[] oSqlParameters,
            DataObject.InstantiateDelegate<T> oInstantiate)
            where T : DataObject
        {
            return DataObject.ReadObjects<T>
                (sProcedureName, oSqlParameters, oInstantiate, true);
        }

        /// <summary>
        /// The <see cref="ReadObjects&lt;T&gt;(string,SqlParameter[],DataObject.InstantiateDelegate&lt;T&gt;)"/>
        /// method executes the stored procedure call consisting of the
        /// procedure name to be executed (as well as the data object type
        /// "token" in "method qualified dispatch style") and input parameters
        /// to be passed into the stored procedure.  All result rows of type
        /// <see cref="T"/> will be instantiated for the best result set given.
        /// Not all data object instances require this behavior.
        /// </summary>
        /// <param name="sProcedureName">Procedure name to be executed.</param>
        /// <param name="oSqlParameters">SQL parameter objects to be
        /// passed to the input parameters of the procedure call.</param>
        /// <param name="oInstantiate">The instantiation delegate to use
        /// on each result row of the data set.</param>
        /// <param name="bAutoQualify">Indicates whether to auto-qualify data.</param>
        protected static T[] ReadObjects<T>
            (string sProcedureName,
            SqlParameter[] oSqlParameters,
            DataObject.InstantiateDelegate<T> oInstantiate,
            bool bAutoQualify)
            where T : DataObject
        {
            Type oType = typeof(T);
            // A hit returns a freshly deserialized array, so callers may modify it without
            // affecting the cache.
            T[] oDataObjects =
                DataCache.GetCachedDataObject
                (sProcedureName, oSqlParameters, oType) as T[];

            if (oDataObjects == null)
            {
                DataSet oDataSet =
                    DataObject.ExecuteDataset
                    (sProcedureName, oSqlParameters);

                // Only the first result set is used. Any further tables returned by the procedure
                // are ignored.
                if (oDataSet != null && oDataSet.Tables.Count > 0 &&
                    oDataSet.Tables[0].Rows.Count > 0)
                {
                    oDataObjects = new T[oDataSet.Tables[0].Rows.Count];

                    for (int iElement = 0; iElement < oDataObjects.Length;
                        iElement++)
                    {
                        // The delegate is called once per row, in row order, and its return value
                        // is stored as is.
                        oDataObjects[iElement] =
                            oInstantiate(oDataSet.Tables[0].Rows[iElement]);
                    }
                }
                else
                {
                    // An empty result is cached too. Repeat calls with the same key return empty
                    // without querying until expiry or a clear.
                    oDataObjects = new T[0];
                }

                // Stored before qualification, so the cached array is never altered by qualifiers.
                DataCache.AddCachedDataObject
                    (sProcedureName,
                    oSqlParameters,
                    oDataObjects,
                    oType);
            }

            if (bAutoQualify)
            {
                oDataObjects = DataObject.QualifyObject<T>
                    (oDataObjects, sProcedureName, oSqlParameters);
            }

            return oDataObjects;
        }

        /// <summary>
        /// The <see cref="Update"/> method updates a data object instance on
        /// the database repository --- called on data object references that
        /// already exist on the database repository, i.e. <see cref="Create"/>
        /// method has been executed on instance <see cref="DataObject"/>.
        /// </summary>
        /// <param name="sProcedureName">Procedure name to be executed.</param>
        /// <param name="oSqlParameters">SQL parameter objects to be
        /// passed to the input parameters of the procedure call.</param>
        protected virtual void Update
            (string sProcedureName, params SqlParameter[] oSqlParameters)
        {
            // Runs inside the current thread's transaction if one exists.
            DataObject.ExecuteNonQuery
                (sProcedureName, oSqlParameters);

            // Uses the runtime type, so a derived class clears entries under its own name. Create
            // instead clears the type it is given.
            DataCache.ClearCachedDataObject
                (this.GetType());
        }

        /// <summary>
        /// The <see cref="Delete"/> method deletes a data object instance
        /// from the database repository by calling a stored procedure
        /// that performs that removal of the data object instance.
        /// </summary>
        /// <param name="sProcedureName">Procedure name to be executed.</param>
        /// <param name="oSqlParameters">SQL parameter objects to be
        /// passed to the input parameters of the procedure call.</param>
        protected virtual void Delete
            (string sProcedureName, params SqlParameter[] oSqlParameters)
        {
            DataObject.ExecuteNonQuery
                (sProcedureName, oSqlParameters);

            // As with Update, only entries under the runtime type's short name are cleared.
            DataCache.ClearCachedDataObject
                (this.GetType());
        }

        /// <summary>
        /// The <see cref="CreateSqlParameter(string,string)"/> method is a
        /// delegate utility method that constructs an SQL parameter
        /// from a named parameter identifier value input.
        /// </summary>
        protected static SqlParameter CreateSqlParameter
            (string sIdentifier, string sValue)
        {
            // A null string becomes DBNull.Value, which the procedure receives as SQL NULL.
            return new SqlParameter(sIdentifier, DbType.String)
            {
                Value = sValue == null ? (object)DBNull.Value : sValue
            };
        }

        /// <summary>
        /// The <see cref="CreateSqlParameter(string,int)"/> method is a
        /// delegate utility method that constructs an SQL parameter
        /// from a named parameter identifier value input.
        /// </summary>
        protected static SqlParameter CreateSqlParameter
            (string sIdentifier, int iValue)
        {
            return new SqlParameter(sIdentifier, DbType.Int32)
            {
                Value = iValue
            };
        }

        /// <summary>
        /// The <see cref="CreateSqlParameter(string,float)"/> method is a
        /// delegate utility method that constructs an SQL parameter
        /// from a named parameter identifier value input.
        /// </summary>
        protected static SqlParameter CreateSqlParameter
            (string sIdentifier, float fValue)
        {
            // DbType.Double is the SQL Server float type, so the float is sent at double width.
            return new SqlParameter(sIdentifier, DbType.Double)
            {
                Value = fValue
            };
        }

        /// <summary>
        /// The <see cref="CreateSqlParameter(string,decimal)"/> method is a
        /// delegate utility method that constructs an SQL parameter
        /// from a named parameter identifier value input.
        /// </summary>
        protected static SqlParameter CreateSqlParameter
            (string sIdentifier, decimal dValue)
        {
            return new SqlParameter(sIdentifier, DbType.Decimal)
            {
                Value = dValue
            };
        }

        /// <summary>
        /// The <see cref="CreateSqlParameter(string,bool)"/> method is a
        /// delegate utility method that constructs an SQL parameter
        /// from a named parameter identifier value input.
        /// </summary>
        protected static SqlParameter CreateSqlParameter
            (string sIdentifier, bool bValue)
        {
            return new SqlParameter(sIdentifier, DbType.Boolean)
            {
                Value = bValue
            };
        }

        /// <summary>
        /// The <see cref="CreateSqlParameter(string,object)"/> method is a
        /// delegate utility method that constructs an SQL parameter
        /// from a named parameter identifier value input.
        /// </summary>
        protected static SqlParameter CreateSqlParameter
            (string sIdentifier, object oValue)
        {
            // DbType.Object maps to sql_variant, and null becomes DBNull.Value.
            return new SqlParameter(sIdentifier, DbType.Object)
            {
                Value = oValue != null ? oValue : DBNull.Value
            };
        }

        /// <summary>
        /// The <see cref="CreateSqlParameter(string,DateTime)"/> method is a
        /// delegate utility method that constructs an SQL parameter
        /// from a named parameter identifier value input.
        /// </summary>
        protected static SqlParameter CreateSqlParameter
            (string sIdentifier, DateTime dValue)
        {
            // Values outside the SqlDateTime range (1753-01-01 to 9999-12-31) return null instead
            // of a parameter. default(DateTime), year 1, is one such value. Callers must leave a
            // null result out of the array, because the cache key builder reads every element's
            // ParameterName.
            return dValue >= System.Data.SqlTypes.SqlDateTime.MinValue.Value &&
                dValue <= System.Data.SqlTypes.SqlDateTime.MaxValue.Value ?
                new SqlParameter(sIdentifier, DbType.DateTime)
                {
                    Value = dValue
                } : null;
        }

        #endregion Protected Methods:

        #region Public Methods:

        /// <summary>
        /// The <see cref="Create()"/> method writes a new data object instance
        /// to the database repository and returns a new instance of the data
        /// object (from the database repository reference).
        /// </summary>
        public abstract DataObject Create();

        /// <summary>
        /// The <see cref="CreateOrUpdate()"/> method writes a new data object
        /// instance to the database repository performing a shallow update
        /// of any sub- elements of the data object instance and returns a new
        /// instance of the data object (from the database repository
        /// reference).
        /// </summary>
        public abstract DataObject CreateOrUpdate();

        /// <summary>
        /// The <see cref="CreateOrUpdate()"/> method writes a new data object
        /// instance to the database repository performing update (depending
        /// upon the flag input) of any sub- elements of the data object
        /// instance including all sub-children within each of those elements
        /// (a deep update). The method returns a new instance of the data
        /// object (from the database repository reference).
        /// </summary>
        public abstract DataObject CreateOrUpdate(bool bForceUpdate, bool bDeepUpdate);

        /// <summary>
        /// The <see cref="ReadDataObjectById(int)"/> method reads a data
        /// object from the database repository based upon the auto-increment
        /// identity attribute of the data object instance.  A new data object
        /// instance of the same type is initialized from the data object
        /// instance referenced by the identity attribute.
        /// </summary>
        public abstract DataObject ReadDataObjectById(int iDataObjectId);

        /// <summary>
        /// The (protected) <see cref="Initialize(DataRow)"/> method
        /// initializes a new instance of the data object from a database
        /// repository skeleton data row input.
        /// </summary>
        protected abstract void Initialize(DataRow oDataRow);

        /// <summary>
        /// The (protected) <see cref="Initialize(DataObject)"/> method
        /// initializes a new instance of the data object from another
        /// instance of a data object that has been retrieved from the
        /// database repository.
        /// </summary>
        protected abstract void Initialize(DataObject oDataObject);

        /// <summary>
        /// The <see cref="IgnoreOrUpdate"/> method ignores the request if
        /// update of a sub-element of the data object instance does not exist
        /// in the database repository; otherwise, it updates the element
        /// (shallow update).  This method is called to perform "safe" updates
        /// of a data object instance that has had its data elements updated.
        /// </summary>
        public abstract void IgnoreOrUpdate();

        /// <summary>
        /// The <see cref="IgnoreOrUpdate(bool,bool)"/> method ignores the request if
        /// update of a sub-element of the data object instance does not exist
        /// in the database repository; otherwise, it updates the element
        /// (shallow update) --- if the the method flags indicate deep update.
        /// </summary>
        public abstract void IgnoreOrUpdate(bool bForceUpdate, bool bDeepUpdate);

        /// <summary>
        /// The <see cref="Update"/> method (abstract method replaces old style
        /// "write into" style operation) updates all values (updatable columns)
        /// of a data object that already exist on the database record.  This
        /// method is léssé faire - it will always submit the updatable columns
        /// of the not exist data element with their associated (new) values on
        /// the database repository.  NOTE: This method is shallow update.
        /// </summary>
        public abstract void Update();

        /// <summary>
        /// The <see cref="Update(bool,bool)"/> initializes all values (updatable
        /// columns) of a data object that already exist on the database
        /// record.  This method is léssé faire - it will always
        /// submit the updatable columns of the (already exist from a prior
        /// database read data object) data element with their associated
        /// (new) values --- into the database record. NOTE: This method is
        /// deep update.
        /// </summary>
        public abstract void Update(bool bForceUpdate, bool bDeepUpdate);

        /// <summary>
        /// The (public) <see cref="UpdateEntity"/> method writes the not exist
        /// data object to the data repository to store the values of updates
        /// made to the data object elements. This method is shallow update.
        /// </summary>
        public abstract void UpdateEntity();

        /// <summary>
        /// The <see cref="Delete"/> method deletes a data object from the
        /// database repository based upon the key of the data object instance.
        /// </summary>
        public abstract void Delete();

        #endregion Public Abstract Methods:

        #region Public Static Methods:

        /// <summary>
        /// The <see cref="BeginTransaction"/> method begins a transaction on
        /// the database for "locking" purposes --- since object instances
        /// are stateless and the database engine controls transactions only
        /// whereas several SQL operations are required for data consistency.
        /// </summary>
        public static void BeginTransaction()
        {
            DataObjectTransaction oDataObjectTransaction;

            // If this thread already has a transaction, Begin is called on it, so transactions
            // nest on one connection.
            if ((oDataObjectTransaction =
                DataObject.DataObjectTransaction) != null)
            {
                oDataObjectTransaction.Begin();
            }
            else
            {
                // The first Begin on a thread creates the transaction object and registers it
                // under the thread id.
                oDataObjectTransaction = new DataObjectTransaction
                    (DataObject.sConnectionString, Thread.CurrentThread);

                lock (DataObject.oThreadDataObjectTransactions)
                {
                    // Only the current thread adds under its own id, so the empty check above and
                    // this Add cannot race into a duplicate key.
                    DataObject.oThreadDataObjectTransactions.Add
                        (Thread.CurrentThread.ManagedThreadId,
                        oDataObjectTransaction);
                }
            }
        }

        /// <summary>
        /// The <see cref="CommitTransaction"/> method commits any and all
        /// affects of a database transaction --- if more than one "nested"
        /// transactions have been begun, commits the top transaction on the
        /// stack without affecting the underlying nested stacked levels
        /// of nested transactions below.
        /// </summary>
        public static void CommitTransaction()
        {
            DataObjectTransaction oDataObjectTransaction;

            if ((oDataObjectTransaction =
                DataObject.DataObjectTransaction) != null)
            {
                oDataObjectTransaction.Commit();

                // Once Count is zero the entry is removed. Later calls on this thread then open
                // their own connections.
                if (oDataObjectTransaction.Count == 0)
                {
                    lock (DataObject.oThreadDataObjectTransactions)
                    {
                        DataObject.oThreadDataObjectTransactions.Remove
                            (Thread.CurrentThread.ManagedThreadId);
                    }
                }
            }
        }

        /// <summary>
        /// The <see cref="RollbackTransaction"/> method rolls back any and all
        /// affects of a database transaction --- if more than one "nested"
        /// transactions have been begun, rolls back the top transaction on the
        /// stack without affecting the underlying nested stacked levels of
        /// nested transactions below.
        /// </summary>
        public static void RollbackTransaction()
        {
            DataObjectTransaction oDataObjectTransaction;

            if ((oDataObjectTransaction =
                DataObject.DataObjectTransaction) != null)
            {
                // With no transaction on this thread, rollback, like commit, does nothing.
                oDataObjectTransaction.Rollback();

                if (oDataObjectTransaction.Count == 0)
                {
                    lock (DataObject.oThreadDataObjectTransactions)
                    {
                        DataObject.oThreadDataObjectTransactions.Remove
                            (Thread.CurrentThread.ManagedThreadId);
                    }
                }
            }
        }

        /// <summary>
        /// The <see cref="ExecuteDataset(string,SqlParameter[])"/> method is
        /// a "quick and simple" method of generating a <see cref="DataSet"/>
        /// within some static <see cref="DataObject"/> utility data method
        /// --- a data quick - fix... no need to wrap in a parameters object.
        /// </summary>
        /// <param name="sProcedureName">Procedure name to be executed.</param>
        /// <param name="oSqlParameters">SQL parameter objects to be
        /// passed to the input parameters of the procedure call.</param>
        /// <returns>A dataset consisting of the result sets of the stored
        /// procedure call given.
        /// </returns>
        private static DataSet ExecuteDataset(string sProcedureName,
            SqlParameter[] oSqlParameters)
        {
            DataSet oDataSet = new DataSet();

            DataObjectTransaction oDataObjectTransaction;

            if ((oDataObjectTransaction =
                DataObject.DataObjectTransaction) != null)
            {
                // A command on a connection with a pending local transaction must carry that
                // transaction, or SqlClient refuses to run it. PeekTransaction supplies the
                // innermost level.
                SqlCommand oSqlCommand =
                    new SqlCommand(sProcedureName,
                    oDataObjectTransaction.Connection)
                {
                    Transaction = oDataObjectTransaction.PeekTransaction,
                    CommandType = CommandType.StoredProcedure
                };

                // AddRange throws on a null array, so callers must pass an array even when it is
                // empty. A SqlParameter can belong to only one command's collection, and these
                // commands keep theirs. Each call therefore needs fresh parameter objects, while
                // cache lookups that reach no command can reuse them.
                oSqlCommand.Parameters.AddRange(oSqlParameters);
                oSqlCommand.CommandTimeout = DataObject.TimeoutSeconds;

                SqlDataAdapter oSqlDataAdapter =
                    new SqlDataAdapter(oSqlCommand);

                oSqlDataAdapter.Fill(oDataSet);
            }
            else
            {
                // Outside a transaction each call opens a connection and closes it when the using
                // block ends.
                using (SqlConnection oSqlConnection =
                    new SqlConnection(DataObject.sConnectionString))
                {
                    oSqlConnection.Open();

                    SqlCommand oSqlCommand = new SqlCommand
                        (sProcedureName, oSqlConnection);

                    oSqlCommand.CommandType = CommandType.StoredProcedure;
                    oSqlCommand.Parameters.AddRange(oSqlParameters);
                    oSqlCommand.CommandTimeout = DataObject.TimeoutSeconds;

                    SqlDataAdapter oSqlDataAdapter =
                        new SqlDataAdapter(oSqlCommand);

                    oSqlDataAdapter.Fill(oDataSet);
                }
            }

            return oDataSet;
        }

        /// <summary>
        /// The <see cref="ExecuteNonQuery(string,SqlParameter[])"/> method is
        /// a "quick and simple" method of executing a stored procedure that
        /// returns no result set within some <see cref="DataObject"/> utility
        /// data method --- no need to wrap in a parameters object.
        /// </summary>
        /// <param name="sProcedureName">Procedure name to be executed.</param>
        /// <param name="oSqlParameters">SQL parameter objects to be
        /// passed to the input parameters of the procedure call.</param>
        private static void ExecuteNonQuery(string sProcedureName,
            SqlParameter[] oSqlParameters)
        {
            DataObjectTransaction oDataObjectTransaction;

            if ((oDataObjectTransaction =
                DataObject.DataObjectTransaction) != null)
            {
                SqlCommand oSqlCommand =
                    new SqlCommand(sProcedureName,
                    oDataObjectTransaction.Connection)
                {
                    Transaction = oDataObjectTransaction.PeekTransaction,
                    CommandType = CommandType.StoredProcedure
                };

                oSqlCommand.Parameters.AddRange(oSqlParameters);
                oSqlCommand.CommandTimeout = DataObject.TimeoutSeconds;
                oSqlCommand.ExecuteNonQuery();
            }
            else
            {
                using (SqlConnection oSqlConnection =
                    new SqlConnection(DataObject.sConnectionString))
                {
                    oSqlConnection.Open();

                    SqlCommand oSqlCommand = new SqlCommand
                        (sProcedureName, oSqlConnection);

                    oSqlCommand.CommandType = CommandType.StoredProcedure;
                    oSqlCommand.Parameters.AddRange(oSqlParameters);
                    oSqlCommand.CommandTimeout = DataObject.TimeoutSeconds;
                    oSqlCommand.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// The <see cref="ExecuteScalar(string,SqlParameter[])"/> method
        /// is a "quick and simple" method of pushing a data call through
        /// the available database connection so an owning data object is not
        /// required to maintain state.
        /// </summary>
        /// <param name="sProcedureName">Procedure name to be executed.</param>
        /// <param name="oSqlParameters">SQL parameter objects to be
        /// passed to the input parameters of the procedure call.</param>
        /// <returns>An object that is return value from the called stored
        /// procedure which must be explicitly case back to the appropriate
        /// resulting value.  An exception will be thrown by the CLR if an
        /// appropriate cast is not made at the time of return.
        /// </returns>
        private static object ExecuteScalar(string sProcedureName,
            SqlParameter[] oSqlParameters)
        {
            object oReturnValue = null;

            DataObjectTransaction oDataObjectTransaction;

            if ((oDataObjectTransaction =
                DataObject.DataObjectTransaction) != null)
            {
                SqlCommand oSqlCommand =
                    new SqlCommand(sProcedureName,
                    oDataObjectTransaction.Connection)
                {
                    Transaction = oDataObjectTransaction.PeekTransaction,
                    CommandType = CommandType.StoredProcedure
                };

                oSqlCommand.Parameters.AddRange(oSqlParameters);
                oSqlCommand.CommandTimeout = DataObject.TimeoutSeconds;

                // Returns the first column of the first row, or null when there are no rows.
                oReturnValue = oSqlCommand.ExecuteScalar();
            }
            else
            {
                using (SqlConnection oSqlConnection =
                    new SqlConnection(DataObject.sConnectionString))
                {
                    oSqlConnection.Open();

                    SqlCommand oSqlCommand = new SqlCommand
                        (sProcedureName, oSqlConnection);

                    oSqlCommand.CommandType = CommandType.StoredProcedure;
                    oSqlCommand.Parameters.AddRange(oSqlParameters);
                    oSqlCommand.CommandTimeout = DataObject.TimeoutSeconds;

                    oReturnValue = oSqlCommand.ExecuteScalar();
                }
            }

            return oReturnValue;
        }

        /// <summary>
        /// The <see cref="QualifyObject(T,string,SqlParameter[])"/> method
        /// invokes all installed <see cref="IDataQualifier"/> data qualifier
        /// instances for a <see cref="DataObject"/> qualification object.
        /// </summary>
        private static T QualifyObject<T>
            (T oQualificationDataObject,
            string sProcedureName,
            SqlParameter[] oSqlParameters) where T : DataObject
        {
            // Readers wait without limit. Qualifiers run while this reader lock is held, so a
            // qualifier must not register or unregister qualifiers. The writer lock cannot be
            // taken on a thread that holds the reader lock.
            DataObject.oDataQualifierLock.AcquireReaderLock(Timeout.Infinite);

            try
            {
                // Qualifiers run in registration order. Each receives the previous one's result,
                // so any of them may replace the object or return null.
                foreach (IDataQualifier oDataQualifier in
                    DataObject.oDataQualifiers)
                {
                    oQualificationDataObject = oDataQualifier.QualifyObject
                        (oQualificationDataObject,
                        sProcedureName,
                        oSqlParameters);
                }
            }
            finally
            {
                DataObject.oDataQualifierLock.ReleaseReaderLock();
            }

            return oQualificationDataObject;
        }

        /// <summary>
        /// The <see cref="QualifyObject(T[],string,SqlParameter[])"/> method
        /// invokes all installed <see cref="IDataQualifier"/> data qualifier
        /// instances for an array of <see cref="DataObject"/> qualification
        /// objects.
        /// </summary>
        private static T[] QualifyObject<T>
            (T[] oQualificationDataObjects,
            string sProcedureName,
            SqlParameter[] oSqlParameters) where T : DataObject
        {
            DataObject.oDataQualifierLock.AcquireReaderLock(Timeout.Infinite);

            try
            {
                foreach (IDataQualifier oDataQualifier in
                    DataObject.oDataQualifiers)
                {
                    // The whole array is passed, so a qualifier can filter, reorder or replace
                    // elements.
                    oQualificationDataObjects = oDataQualifier.QualifyObjects
                        (oQualificationDataObjects,
                        sProcedureName,
                        oSqlParameters);
                }
            }
            finally
            {
                DataObject.oDataQualifierLock.ReleaseReaderLock();
            }

            return oQualificationDataObjects;
        }

        /// <summary>
        /// The <see cref="RegisterDataQualifier"/> method registers a
        /// <see cref="IDataQualifier"/> data qualifier instance for
        /// <see cref="DataObject"/> qualification.
        /// </summary>
        public static void RegisterDataQualifier(IDataQualifier oDataQualifier)
        {
            if (oDataQualifier != null)
            {
                DataObject.oDataQualifierLock.AcquireWriterLock(
                    Timeout.Infinite);

                // Registration is idempotent. The same instance, by Equals, is added only once.
                if (!DataObject.oDataQualifiers.Contains(oDataQualifier))
                {
                    DataObject.oDataQualifiers.Add(oDataQualifier);
                }

                DataObject.oDataQualifierLock.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// The <see cref="UnregisterDataQualifier"/> method unregisters a
        /// <see cref="IDataQualifier"/> data qualifier instance for
        /// <see cref="DataObject"/> qualification.
        /// </summary>
        public static void UnregisterDataQualifier(IDataQualifier oDataQualifier)
        {
            if (oDataQualifier != null)
            {
                DataObject.oDataQualifierLock.AcquireWriterLock(
                    Timeout.Infinite);

                if (DataObject.oDataQualifiers.Contains(oDataQualifier))
                {
                    DataObject.oDataQualifiers.Remove(oDataQualifier);
                }

                DataObject.oDataQualifierLock.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// The <see cref="ClearDataQualifiers"/> method unregisters all
        /// <see cref="IDataQualifier"/> data qualifier instances for
        /// <see cref="DataObject"/> qualification.
        /// </summary>
        public static void ClearDataQualifiers()
        {
            DataObject.oDataQualifierLock.AcquireWriterLock(Timeout.Infinite);

            // Later reads return data exactly as read or cached, with no qualification.
            DataObject.oDataQualifiers.Clear();

            DataObject.oDataQualifierLock.ReleaseWriterLock();
        }

        #endregion Public Static Methods:

        #region Data Object Delegates and Events:

        /// <summary>
        /// The <see cref="InstantiateDelegate{T}"/> delegate object allows
        /// a generically defined data object method to invoke an instantiate
        /// delegate defined on a specific data object which will return an
        /// instance of itself. Instantiation delegates must be defined per
        /// data object in order for <see cref="DataObject"/> to attain
        /// any practical usefulness.
        /// </summary>
        /// <param name="oDataRow">
        /// A non-null, concrete table row from a data set.
        /// </param>
        public delegate T InstantiateDelegate<T>(System.Data.DataRow oDataRow);

        #endregion Data Object Delegates and Events:
    }
}
