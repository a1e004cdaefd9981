using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

using Swift.OBSARIX.ListService.Data.Abstract;

using Swift.OBSARIX.ListService.Data.ListService;

namespace Swift.OBSARIX.ListService.Data.ListService
{
	///	<summary>
	///	Data object that represents lsListServicePerformance.
	///	</summary>
	///
	[Serializable]
	public class Performance : DataObject
	{
		#region Member Variables

		private int iPerformanceId;
		private string sCode;
		private DateTime oInsertDate;
		private DataObjectList<ListPerformance> oListPerformances;
		public static int FIELD_PERFORMANCEID = 0;
		public static int FIELD_CODE = 1;
		public static int FIELD_INSERTDATE = 2;

		#endregion

		#region Properties

		public int PerformanceId
		{
			get { return  iPerformanceId;}
		}


		public string Code
		{
			get { return  sCode;}
			set { if (sCode != value) {_bIsDirty = true; sCode = value;} }
		}


		public DateTime InsertDate
		{
			get { return  oInsertDate;}
		}

		/// <summary>
		/// Data object store that holds a collection of ListPerformance objects
		///	with [ListPerformance].[PerformanceId] = [Performance].[PerformanceId].
		/// </summary>
		public DataObjectList<ListPerformance> ListPerformances
		{
			get
			{
				if (oListPerformances == null)
				{
					// Loaded once, on first access, and cached for the life of the instance. On an
					// unsaved object the lookup uses id 0.
					oListPerformances = new DataObjectList<ListPerformance>(Swift.OBSARIX.ListService.Data.ListService.ListPerformance.ReadByPerformanceId(iPerformanceId));
				}

				return oListPerformances;
			}
		}
		#endregion

		#region Constructors

		//	<summary>
		//	Public class constructor. 
		//	Creates instance of 'Performance' class and marks it as dirty, and iPerformanceId as 0.
		//	</summary>
		public Performance()
		{
			// New instances start dirty, so the first Update writes them even if no property was
			// set.
			_bIsDirty = true;
		}

		// <summary>
		// Factory method used internaly by the class to initialize the object from database.
		// </summary>
		protected static Performance Instantiate(DataRow oDataRow)
		{
			Performance oPerformance = new Performance();
			oPerformance.Initialize(oDataRow);

			return oPerformance;
		}

		#endregion

		#region Initializators

		//	<summary>
		//	VB 6.0 Style Initializer. 
		//	Initializes the object with the specified DataRow.
		//	</summary> 
		protected override void Initialize(DataRow oDataRow)
		{
			// Parse throws when the id column is null or not numeric, so every row must carry an
			// id.
			iPerformanceId = int.Parse(oDataRow["ListServicePerformanceId"].ToString());
			sCode = oDataRow.IsNull("ListServicePerformanceCode") ? null : oDataRow["ListServicePerformanceCode"].ToString();
			// A failed parse leaves InsertDate at DateTime.MinValue.
			DateTime.TryParse(oDataRow["ListServicePerformanceInsertDate"].ToString(), out oInsertDate);

			// Values just read from the database count as saved.
			_bIsDirty = false;
		}
		//	<summary>
		//	VB 6.0 Style Initializer. 
		//	Initializes the object with the data of the specified data object.
		//	</summary> 
		protected override void Initialize(DataObject oDataObject)
		{
			// Throws InvalidCastException for any other type. Only the scalar fields are copied,
			// so a loaded ListPerformances collection stays as it is.
			Performance oData = (Performance)oDataObject;

			iPerformanceId = oData.iPerformanceId;
			sCode = oData.sCode;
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
			// Id 0 means the row was never stored. Nothing is created in that case.
			if (iPerformanceId != 0)
			{
				Update(bForceUpdate, bDeepUpdate);
			}
		}

		///	<summary>
		///	CreateOrUpdate method. Creates or updates object in database — depending
		///	is it marked as dirty or not. Column iPerformanceId is marked as identity column in the database,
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
			// Id 0 goes to Create, and the force and deep flags only apply on the update path.
			if (iPerformanceId == 0)
			{
				return Create();
			}

			Update(bForceUpdate, bDeepUpdate);
			return this;
		}

		// <summary>
		// Create method. Creates object in database using existing object data.
		// Column iPerformanceId is marked as identity column in the database, so it will not be passed in the SQL command
		// and will be set accordingly.
		// </summary>
		public override DataObject Create()
		{
			return CreatePerformance();
		}

		// <summary>
		// Create method. Creates entry in the Performance database table using existing object data.
		// Column iPerformanceId is marked as identity column in the database, so it will be set accordingly.
		// </summary>
		public Performance CreatePerformance()
		{
			// Guards against re-entry. Saving a child below can lead back into this object, and
			// while the flag is set a nested call returns this without inserting a second row. The
			// flag is cleared in finally, even when the insert fails.
			if (!_bIsCreating)
			{
				_bIsCreating = true;

				try
				{
					// Inserts the row and reads it back, then copies the stored values, including
					// the identity id and insert date, into this instance.
					Performance	oPerformance = CreatePerformance(Code);
					Initialize(oPerformance);

					// Children are saved only when the collection was loaded and marked dirty. An
					// untouched or never-loaded collection is not written.
					if (oListPerformances != null && oListPerformances.IsDirty)
					{

						// The first pass points every child at the freshly read-back Performance,
						// so each one carries the new identity value before any of them is saved
						// by the second pass.
						foreach (ListPerformance oItemListPerformance in 
							oListPerformances)
						{
							oItemListPerformance.Performance = oPerformance;
						}

						foreach (ListPerformance oItemListPerformance in 
							oListPerformances)
						{
							oItemListPerformance.CreateOrUpdate();
						}
					}

					_bIsDirty = false;
				}
				finally
				{
					_bIsCreating = false;
				}
			}

			return this;
		}

		///	<summary>
		///	CreatePerformance Method. 
		///	Creates a database record with the specified parameters.
		///	This method is internaly called by all variants of Create method.
		///	</summary>
		public static Performance CreatePerformance(string sCode)
		{
			List< SqlParameter > oParameters = new List< SqlParameter >();
			SqlParameter oFieldParam;
	
			// A null Code is left out of the parameters rather than sent.
			if (sCode != null && (oFieldParam = CreateSqlParameter("@Code", sCode)) != null)
			{
				oParameters.Add(oFieldParam);
			}

			// Output parameter that receives the identity value. The 0 only sets the parameter's
			// type.
			SqlParameter oPerformanceIdParameter = CreateSqlParameter("@PerformanceId", 0);
			oPerformanceIdParameter.Direction = ParameterDirection.Output;
			oParameters.Add(oPerformanceIdParameter);

			int iPerformanceId = Create("lsListServicePerformanceCreate", oParameters.ToArray(), typeof(Performance));
			// The row is read back so the returned object holds database-set values such as
			// InsertDate.
			return Swift.OBSARIX.ListService.Data.ListService.Performance.ReadById(iPerformanceId);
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

				// A deep update first deletes removed children that still point here and
				// re-parents the remaining ones. It then saves every loaded child, even when the
				// collection is not dirty.
				if (bDeepUpdate)
				{
					if (oListPerformances != null && oListPerformances.IsDirty)
					{
						foreach (ListPerformance oItemListPerformance in oListPerformances.DeletedItems)
						{
							// Only removed items whose Performance still equals this are deleted.
							// Items already moved to another parent are left alone.
							if (Equals(oItemListPerformance.Performance))
							{
								oItemListPerformance.Delete();
							}
						}

						foreach (ListPerformance oItemListPerformance in 
							oListPerformances)
						{
							if (!Equals(oItemListPerformance.Performance))
							{
								oItemListPerformance.Performance = this;
							}
						}

						oListPerformances.IsDirty = false;
					}

					if (oListPerformances != null)
					{
						foreach (ListPerformance oItemListPerformance in 
							oListPerformances)
						{
							oItemListPerformance.CreateOrUpdate();
						}
					}

				}

				// The own row is written after the children, and only when dirty or forced.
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
			// Code is sent even when null, unlike on create.
			Update("lsListServicePerformanceUpdate",
				CreateSqlParameter ("@PerformanceId", iPerformanceId),
				CreateSqlParameter ("@Code", sCode));
		}

		// <summary>
		// Delete method. Removes a record from the database using PerformanceId Primary Key value.
		// </summary>
		public override void Delete()
		{
			if (!_bIsDeleting)
			{
				_bIsDeleting = true;

				// Children are deleted before the parent row. Going through the ListPerformances
				// property loads them from the database first if they were never loaded.
				foreach (ListPerformance oItemListPerformance in 
					ListPerformances)
				{
					oItemListPerformance.Delete();
				}

			Delete("lsListServicePerformanceDelete",
				CreateSqlParameter ("@PerformanceId", iPerformanceId));
				_bIsDeleting = false;
			}
		}

		#endregion

		#region ReadById

		/// <summary>
		///	ReadById static method. Queries the database for [lsListServicePerformance] 
		///	table with the specified parameters.
		///	Input parameter of type int is used for creation of
		///	object that corresponds to specified primary key. Created instance of
		///	the Performance sets the _bIsDirty flag to false and iPerformanceId 
		///	to specified input parameter.
		/// </summary>
		public static Performance ReadById(int iPerformanceId)
		{
			return ReadObject< Performance >("lsListServicePerformanceGetByPerformanceId",
				new SqlParameter[] {
					CreateSqlParameter ("@PerformanceId", iPerformanceId),
					CreateSqlParameter ("@OrderFieldId", 0) },
				Instantiate);
		}

		/// <summary>
		///	ReadDataObjectById static method. Queries the database for [lsListServicePerformance] 
		///	table with the specified parameters.
		///	Input parameter of type int is used for creation of
		///	object that corresponds to specified primary key. Created instance of
		///	the Performance sets the _bIsDirty flag to false and iPerformanceId 
		///	to specified input parameter.
		/// </summary>
		public override DataObject ReadDataObjectById(int iDataObjectId)
		{
			return ReadById(iDataObjectId);
		}

		#endregion

		#region Read

		/// <summary>
		///	ReadAll static method. Queries the database for [lsListServicePerformance] table.
		///	An array of results is returned.
		/// </summary>
		public static Performance[] ReadAll()
		{
			return ReadAll(0);
		}

		/// <summary>
		///	ReadAll static method with the specified parameters. 
		///	Queries the database for [lsListServicePerformance] table.
		///	An array of results is returned.
		/// </summary>
		public static Performance[] ReadAll(int iFieldId)
		{
			// iFieldId is passed through as @OrderFieldId. ReadAll() uses 0.
			return ReadObjects< Performance >("lsListServicePerformanceGet",
				new SqlParameter[] {
					CreateSqlParameter ("@OrderFieldId", iFieldId) },
				Instantiate);
		}
		#endregion

		#region ReadDataObjectLists

		/// <summary>
		/// ReadListPerformancesByListId method. Retrieves all ListPerformance data 
		/// objects that are related to this one
		///	by the foreign key ListId.
		/// </summary>
		public ListPerformance[] ReadListPerformancesByListId(int iListId)
		{
			return ReadListPerformancesByListId(iListId, 0);
		}

		/// <summary>
		/// ReadListPerformancesByListId method. Retrieves all ListPerformance 
		/// data objects that are related to this one by the foreign key ListId
		///	and returns them sorted by iFieldId parameter.
		/// </summary>
		public ListPerformance[] ReadListPerformancesByListId(int iListId, int iFieldId)
		{
			// Combines the given list id with this object's id.
			return ListPerformance.ReadByListIdAndPerformanceId(iListId, iPerformanceId, iFieldId);
		}		/// <summary>
		///	ReadByCodeField static method. Queries the database for [lsListServicePerformance] table
		///	with the specified parameters. An array of results is returned.
		/// </summary>
		public static Performance[] ReadByCodeField(string sCodeValue)
		{
			return ReadByCodeField(sCodeValue, 0);
		}

		/// <summary>
		///	ReadByCodeField static method with the specified parameters. 
		///	Queries the database for [lsListServicePerformance] table with the specified parameters. 
		///	An array of results is returned.
		/// </summary>
		public static Performance[] ReadByCodeField(string sCodeValue, int iFieldId)
		{
			return ReadObjects< Performance >("lsListServicePerformanceGetByCodeField",
				new SqlParameter[] {
					CreateSqlParameter ("@CodeValue", sCodeValue),
					CreateSqlParameter ("@OrderFieldId", iFieldId) },
				Instantiate);
		}

		#endregion

		#region Equals

		/// <summary>
		/// Equality rests on GetHashCode, so two saved instances are equal when their ids match.
		/// </summary>
		public bool Equals(Performance oOtherPerformance)
		{
			return oOtherPerformance != null
				&& GetHashCode() == oOtherPerformance.GetHashCode();
		}

		public override bool Equals(object oObject)
		{
			return oObject is Performance
				? Equals((Performance)oObject) : false;
		}

		public override int GetHashCode()
		{
			// An unsaved object, with id 0, falls back to the base hash and so does not match by
			// id.
			return PerformanceId == 0 ? base.GetHashCode() : PerformanceId.GetHashCode();
		}

		#endregion
	}
}
