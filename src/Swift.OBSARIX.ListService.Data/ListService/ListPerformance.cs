using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

using Swift.OBSARIX.ListService.Data.Abstract;

using Swift.OBSARIX.ListService.Data.ListService;

namespace Swift.OBSARIX.ListService.Data.ListService
{
	///	<summary>
	///	Data object that represents lsListServiceListPerformance.
	///	</summary>
	///
	[Serializable]
	public class ListPerformance : DataObject
	{
		#region Member Variables

		private int iListPerformanceId;
		private DateTime oInsertDate;
		private int iListId;
		private List oList;
		private int iPerformanceId;
		private Performance oPerformance;
		public static int FIELD_LISTPERFORMANCEID = 0;
		public static int FIELD_INSERTDATE = 1;
		public static int FIELD_LISTID = 2;
		public static int FIELD_PERFORMANCEID = 3;

		#endregion

		#region Properties

		public int ListPerformanceId
		{
			get { return  iListPerformanceId;}
		}


		public DateTime InsertDate
		{
			get { return  oInsertDate;}
		}

		/// <summary>
		/// Data object that holds a reference to the related List
		///	with [ListId] = [ListId].
		/// </summary>
		public List List
		{
			get
			{
				// The related object is loaded lazily by its id. The lookup repeats on each get
				// while the field stays null.
				if (oList == null)
				{
					// The type is fully qualified because the property named List hides the type
					// name here.
					oList = Swift.OBSARIX.ListService.Data.ListService.List.ReadById(iListId);
				}

				return oList;
			}
			set
			{
				// This marks the object dirty when a set id is cleared, when a value is given
				// while no object is loaded, or when a different object is given. Setting null
				// while the id is already 0 changes nothing.
				if (iListId != 0 && value == null || (oList == null && value != null) || (oList != null && !oList.Equals(value)))
				{
					// This stores the new object and takes its ListId, or 0 when the value is
					// null.
					iListId = (oList = value) != null ? oList.ListId : 0;
					_bIsDirty = true;
				}
			}
		}

		/// <summary>
		/// Data object that holds a reference to the related Performance
		///	with [PerformanceId] = [PerformanceId].
		/// </summary>
		public Performance Performance
		{
			get
			{
				if (oPerformance == null)
				{
					oPerformance = Swift.OBSARIX.ListService.Data.ListService.Performance.ReadById(iPerformanceId);
				}

				return oPerformance;
			}
			set
			{
				// This follows the same rule as the List setter. Clearing a nonzero id, assigning
				// while nothing is loaded, or assigning a different object marks the row dirty.
				if (iPerformanceId != 0 && value == null || (oPerformance == null && value != null) || (oPerformance != null && !oPerformance.Equals(value)))
				{
					iPerformanceId = (oPerformance = value) != null ? oPerformance.PerformanceId : 0;
					_bIsDirty = true;
				}
			}
		}
		#endregion

		#region Constructors

		//	<summary>
		//	Public class constructor. 
		//	Creates instance of 'ListPerformance' class and marks it as dirty, and iListPerformanceId as 0.
		//	</summary>
		public ListPerformance()
		{
			// A new instance is dirty so that its first save writes it.
			_bIsDirty = true;
		}

		// <summary>
		// Factory method used internaly by the class to initialize the object from database.
		// </summary>
		protected static ListPerformance Instantiate(DataRow oDataRow)
		{
			ListPerformance oListPerformance = new ListPerformance();
			oListPerformance.Initialize(oDataRow);

			return oListPerformance;
		}

		#endregion

		#region Initializators

		//	<summary>
		//	VB 6.0 Style Initializer. 
		//	Initializes the object with the specified DataRow.
		//	</summary> 
		protected override void Initialize(DataRow oDataRow)
		{
			// int.Parse throws when the id column is missing or not numeric. The TryParse calls
			// below leave 0 or DateTime.MinValue on failure, for example when the column holds
			// DBNull.
			iListPerformanceId = int.Parse(oDataRow["ListServiceListPerformanceId"].ToString());
			DateTime.TryParse(oDataRow["ListServiceListPerformanceInsertDate"].ToString(), out oInsertDate);
			int.TryParse(oDataRow["ListServiceListPerformanceListId"].ToString(), out iListId);
			int.TryParse(oDataRow["ListServiceListPerformancePerformanceId"].ToString(), out iPerformanceId);

			// A row just read from the database matches it, so it starts clean.
			_bIsDirty = false;
		}
		//	<summary>
		//	VB 6.0 Style Initializer. 
		//	Initializes the object with the data of the specified data object.
		//	</summary> 
		protected override void Initialize(DataObject oDataObject)
		{
			ListPerformance oData = (ListPerformance)oDataObject;

			iListPerformanceId = oData.iListPerformanceId;
			oInsertDate = oData.oInsertDate;

			_bIsDirty = false;
		}

		#endregion

		#region CreateOrUpdate, Update

		///	<summary>
		///	IgnoreOrUpdate method. Updates the object in database if it already exists there,
		///	otherwise does nothing.
		///	</summary>
		public override void IgnoreOrUpdate()
		{
			IgnoreOrUpdate(false, false);
		}

		///	<summary>
		///	IgnoreOrUpdate method with forced update scenario and deep update possibility. 
		///	Forced update scenario marks the object as dirty and updates the object.
		///	Deep update scenario updates all related objects and itself.
		///	</summary>
		public override void IgnoreOrUpdate(bool bForceUpdate, bool bDeepUpdate)
		{
			// An id of 0 means the object was never stored, so nothing is written.
			if (iListPerformanceId != 0)
			{
				Update(bForceUpdate, bDeepUpdate);
			}
		}

		///	<summary>
		///	CreateOrUpdate method. Creates or updates object in database — depending
		///	is it marked as dirty or not. Column iListPerformanceId is marked as identity column in the database,
		///	so it will be set accordingly.
		///	</summary>
		public override DataObject CreateOrUpdate()
		{
			return CreateOrUpdate(false, false);
		}

		///	<summary>
		///	CreateOrUpdate method with forced update scenario and deep update possibility. 
		///	Forced update scenario marks the object as dirty and updates the object.
		///	Deep update scenario updates all related objects and itself.
		///	</summary>
		public override DataObject CreateOrUpdate(bool bForceUpdate, bool bDeepUpdate)
		{
			// An id of 0 means the object was never stored, so it is inserted. Otherwise the
			// existing row is updated.
			if (iListPerformanceId == 0)
			{
				return Create();
			}

			Update(bForceUpdate, bDeepUpdate);
			return this;
		}

		// <summary>
		// Create method. Creates object in database using existing object data.
		// Column iListPerformanceId is marked as identity column in the database, so it will not be passed in the SQL command
		// and will be set accordingly.
		// </summary>
		public override DataObject Create()
		{
			return CreateListPerformance();
		}

		// <summary>
		// Create method. Creates entry in the ListPerformance database table using existing object data.
		// Column iListPerformanceId is marked as identity column in the database, so it will be set accordingly.
		// </summary>
		public ListPerformance CreateListPerformance()
		{
			// A nested call made while creation is in progress returns this without inserting a
			// second record.
			if (!_bIsCreating)
			{
				_bIsCreating = true;

				try
				{
					// Related objects are created or updated first so their identity ids exist
					// before the link row is inserted. The static overload throws if either id is
					// still 0.
					if (oList != null)
					{
						oList = (List)oList.CreateOrUpdate(false, true);
						iListId = oList.ListId;
					}

					if (oPerformance != null)
					{
						oPerformance = (Performance)oPerformance.CreateOrUpdate(false, true);
						iPerformanceId = oPerformance.PerformanceId;
					}

					// This passes the List and Performance properties, not the fields, so a
					// relation known only by its id is loaded by ReadById before the check.
					ListPerformance	oListPerformance = CreateListPerformance(List, Performance);
					// This copies the new identity and insert date from the reread record, so
					// later updates target the inserted row.
					Initialize(oListPerformance);

					_bIsDirty = false;
				}
				finally
				{
					// The flag is reset even when creation throws, for example on a missing
					// related object, so a later call can retry.
					_bIsCreating = false;
				}
			}

			return this;
		}

		///	<summary>
		///	CreateListPerformance Method. 
		///	Creates a database record with the specified parameters.
		///	This method is internaly called by all variants of Create method.
		///	</summary>
		public static ListPerformance CreateListPerformance(List oList, Performance oPerformance)
		{
			// This is the generic System.Collections.Generic list. The non-generic List is the
			// related data object.
			List< SqlParameter > oParameters = new List< SqlParameter >();
	
		// Both relations are required with nonzero ids. The exception is thrown before any
		// database call, so no partial row is written.
		if (oList != null && oList.ListId != 0)
		{
			oParameters.Add(CreateSqlParameter("@ListId", oList.ListId));
		}
		else
		{
			throw new Exception("Related Object [List] was expected, but was not provided.");
		}
		if (oPerformance != null && oPerformance.PerformanceId != 0)
		{
			oParameters.Add(CreateSqlParameter("@PerformanceId", oPerformance.PerformanceId));
		}
		else
		{
			throw new Exception("Related Object [Performance] was expected, but was not provided.");
		}

			SqlParameter oListPerformanceIdParameter = CreateSqlParameter("@ListPerformanceId", 0);
			// The procedure reports the new identity through this output parameter. The row is
			// then reread by that id so columns set by the database, such as the insert date, are
			// loaded.
			oListPerformanceIdParameter.Direction = ParameterDirection.Output;
			oParameters.Add(oListPerformanceIdParameter);

			int iListPerformanceId = Create("lsListServiceListPerformanceCreate", oParameters.ToArray(), typeof(ListPerformance));
			return Swift.OBSARIX.ListService.Data.ListService.ListPerformance.ReadById(iListPerformanceId);
		}

		#endregion

		#region Update, Delete

		///	<summary>
		///	Update method. 
		///	Updates object into database using existing object data and 
		///	considering the value of the _IsDirty flag.
		///	</summary>
		public override void Update()
		{
			Update(false, false);
		}

		///	<summary>
		///	Update method with forced update scenario and deep update possibility. 
		///	Forced update scenario marks the object as dirty and updates the object.
		///	Deep update scenario updates all related objects and itself.
		///	</summary>
		public override void Update(bool bForceUpdate, bool bDeepUpdate)
		{
			if (!_bIsUpdating && !_IsCreating)
			{
				_bIsUpdating = true;

				// With a deep update, related objects are saved first and their ids copied back.
				// UpdateEntity then writes the current foreign keys.
				if (bDeepUpdate)
				{
					if (oList != null)
					{
						oList = (List)oList.CreateOrUpdate(bForceUpdate, bDeepUpdate);
						iListId = oList.ListId;
					}

					if (oPerformance != null)
					{
						oPerformance = (Performance)oPerformance.CreateOrUpdate(bForceUpdate, bDeepUpdate);
						iPerformanceId = oPerformance.PerformanceId;
					}
				}

				// The row is written only when something changed or an update is forced.
				if (_bIsDirty || bForceUpdate)
				{
					UpdateEntity();
					_bIsDirty = false;
				}

				_bIsUpdating = false;
			}
		}

		// <summary>
		// Updates a record in the database based on the primary key of the object.
		// </summary>
		public override void UpdateEntity()
		{
			// Only the keys are sent. The insert date is not passed and stays as stored.
			Update("lsListServiceListPerformanceUpdate",
				CreateSqlParameter ("@ListPerformanceId", iListPerformanceId),
				CreateSqlParameter ("@ListId", iListId),
				CreateSqlParameter ("@PerformanceId", iPerformanceId));
		}

		// <summary>
		// Delete method. Removes a record from the database using ListPerformanceId Primary Key value.
		// </summary>
		public override void Delete()
		{
			if (!_bIsDeleting)
			{
				_bIsDeleting = true;

			// The flag blocks a repeated delete of this object while one is running.
			Delete("lsListServiceListPerformanceDelete",
				CreateSqlParameter ("@ListPerformanceId", iListPerformanceId));
				_bIsDeleting = false;
			}
		}

		#endregion

		#region ReadById

		/// <summary>
		///	ReadById static method. Queries the database for [lsListServiceListPerformance] 
		///	table with the specified parameters.
		///	Input parameter of type int is used for creation of
		///	object that corresponds to specified primary key. Created instance of
		///	the ListPerformance sets the _bIsDirty flag to false and iListPerformanceId 
		///	to specified input parameter.
		/// </summary>
		public static ListPerformance ReadById(int iListPerformanceId)
		{
			return ReadObject< ListPerformance >("lsListServiceListPerformanceGetByListPerformanceId",
				new SqlParameter[] {
					CreateSqlParameter ("@ListPerformanceId", iListPerformanceId),
					CreateSqlParameter ("@OrderFieldId", 0) },
				Instantiate);
		}

		/// <summary>
		///	ReadDataObjectById static method. Queries the database for [lsListServiceListPerformance] 
		///	table with the specified parameters.
		///	Input parameter of type int is used for creation of
		///	object that corresponds to specified primary key. Created instance of
		///	the ListPerformance sets the _bIsDirty flag to false and iListPerformanceId 
		///	to specified input parameter.
		/// </summary>
		public override DataObject ReadDataObjectById(int iDataObjectId)
		{
			return ReadById(iDataObjectId);
		}

		#endregion

		#region Read

		/// <summary>
		///	ReadAll static method. Queries the database for [lsListServiceListPerformance] table.
		///	An array of results is returned.
		/// </summary>
		public static ListPerformance[] ReadAll()
		{
			return ReadAll(0);
		}

		/// <summary>
		///	ReadAll static method with the specified parameters. 
		///	Queries the database for [lsListServiceListPerformance] table.
		///	An array of results is returned.
		/// </summary>
		public static ListPerformance[] ReadAll(int iFieldId)
		{
			// iFieldId is passed as @OrderFieldId. The overloads without it pass 0.
			return ReadObjects< ListPerformance >("lsListServiceListPerformanceGet",
				new SqlParameter[] {
					CreateSqlParameter ("@OrderFieldId", iFieldId) },
				Instantiate);
		}
		/// <summary>
		///	ReadByListIdAndPerformanceId static method. Queries the database for [lsListServiceListPerformance] table
		///	with the specified parameters. An array of results is returned.
		/// </summary>
		public static ListPerformance[] ReadByListIdAndPerformanceId(int iListId, int iPerformanceId)
		{
			return ReadByListIdAndPerformanceId(iListId, iPerformanceId, 0);
		}

		/// <summary>
		///	ReadByListIdAndPerformanceId static method with the specified parameters. 
		///	Queries the database for [lsListServiceListPerformance] table with the specified parameters. 
		///	An array of results is returned.
		/// </summary>
		public static ListPerformance[] ReadByListIdAndPerformanceId(int iListId, int iPerformanceId, int iFieldId)
		{
			return ReadObjects< ListPerformance >("lsListServiceListPerformanceGetByListIdAndPerformanceId",
				new SqlParameter[] {
					CreateSqlParameter ("@ListId", iListId),
					CreateSqlParameter ("@PerformanceId", iPerformanceId),
					CreateSqlParameter ("@OrderFieldId", iFieldId) },
				Instantiate);
		}
		/// <summary>
		///	ReadByListId static method. Queries the database for [lsListServiceListPerformance] table
		///	with the specified parameters. An array of results is returned.
		/// </summary>
		public static ListPerformance[] ReadByListId(int iListId)
		{
			return ReadByListId(iListId, 0);
		}

		/// <summary>
		///	ReadByListId static method with the specified parameters. 
		///	Queries the database for [lsListServiceListPerformance] table with the specified parameters. 
		///	An array of results is returned.
		/// </summary>
		public static ListPerformance[] ReadByListId(int iListId, int iFieldId)
		{
			return ReadObjects< ListPerformance >("lsListServiceListPerformanceGetByListId",
				new SqlParameter[] {
					CreateSqlParameter ("@ListId", iListId),
					CreateSqlParameter ("@OrderFieldId", iFieldId) },
				Instantiate);
		}
		/// <summary>
		///	ReadByPerformanceId static method. Queries the database for [lsListServiceListPerformance] table
		///	with the specified parameters. An array of results is returned.
		/// </summary>
		public static ListPerformance[] ReadByPerformanceId(int iPerformanceId)
		{
			return ReadByPerformanceId(iPerformanceId, 0);
		}

		/// <summary>
		///	ReadByPerformanceId static method with the specified parameters. 
		///	Queries the database for [lsListServiceListPerformance] table with the specified parameters. 
		///	An array of results is returned.
		/// </summary>
		public static ListPerformance[] ReadByPerformanceId(int iPerformanceId, int iFieldId)
		{
			return ReadObjects< ListPerformance >("lsListServiceListPerformanceGetByPerformanceId",
				new SqlParameter[] {
					CreateSqlParameter ("@PerformanceId", iPerformanceId),
					CreateSqlParameter ("@OrderFieldId", iFieldId) },
				Instantiate);
		}

		#endregion

		#region Equals

		public bool Equals(ListPerformance oOtherListPerformance)
		{
			// Equality compares hash codes, so two stored objects are equal when their
			// ListPerformanceId values match.
			return oOtherListPerformance != null
				&& GetHashCode() == oOtherListPerformance.GetHashCode();
		}

		public override bool Equals(object oObject)
		{
			return oObject is ListPerformance
				? Equals((ListPerformance)oObject) : false;
		}

		public override int GetHashCode()
		{
			// Unsaved objects with id 0 fall back to the reference-based hash, so two unsaved
			// instances compare unequal. After creation, the hash changes to the id's hash.
			return ListPerformanceId == 0 ? base.GetHashCode() : ListPerformanceId.GetHashCode();
		}

		#endregion
	}
}
