/*
 * Maps one person record to an object that tracks its own changes, loads its owned lists, comments
 * and claimed invitations only on demand, and saves them through stored procedures. Initialize
 * fills the fields from a row or from another Person and clears the dirty flag, while the setters
 * raise it only on a real change. CreateOrUpdate and IgnoreOrUpdate choose between insert and
 * update by whether PersonId is still 0. Create and Update push parent links and saves down to
 * child collections that have been loaded. The _bIsCreating, _bIsUpdating and _bIsDeleting flags
 * stop re-entry when a child calls back into its parent.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

using Swift.OBSARIX.ListService.Data.ListService;
using Swift.OBSARIX.ListService.Data.Abstract;

namespace Swift.OBSARIX.ListService.Data.Security
{
	[Serializable()]
	public class Person : DataObject
	{
		public static Int32 FIELD_PERSONID = 0;
		public static Int32 FIELD_CODE = 1;
		public static Int32 FIELD_ISSESSION = 2;
		public static Int32 FIELD_LASTACCESSDATE = 3;
		public static Int32 FIELD_INSERTDATE = 4;

		#region Instance Variables
		/// <summary>
		/// Database id. It is 0 until the row is stored, and that 0 drives the create-versus-update
		/// choice and GetHashCode.
		/// </summary>
		private Int32 iPersonId;
		private String sCode;
		private Boolean bIsSession;
		private DateTime oLastAccessDate;
		private DateTime oInsertDate;
		/// <summary>
		/// Child collections stay null until their property is first read. Create and Update skip
		/// null collections, so children that were never loaded are not touched.
		/// </summary>
		private DataObjectList<List> oOwnerLists;
		private DataObjectList<Comment> oComments;
		private DataObjectList<Invitation> oClaimedInvitations;
		#endregion

		#region Accessors and Mutators
		/// <summary>
		/// Set only by Initialize, from the row or from another Person.
		/// </summary>
		public Int32 PersonId
		{
			// only readable, not writeabled, because it is internally managed
			get { return this.iPersonId; }
		}
		public String Code
		{
			get { return this.sCode; }
			set
			{
				// The object is marked dirty only when the value really differs, so assigning the
				// current value does not make Update write the row.
				if (this.sCode != value)
				{
					this._bIsDirty = true;
					this.sCode = value;
				}
			}
		}
		public Boolean IsSession
		{
			get { return this.bIsSession; }
			set
			{
				if (this.bIsSession != value)
				{
					this._bIsDirty = true;
					this.bIsSession = value;
				}
			}
		}
		public DateTime LastAccessDate
		{
			get { return this.oLastAccessDate; }
			set
			{
				if (this.oLastAccessDate != value)
				{
					this._bIsDirty = true;
					this.oLastAccessDate = value;
				}
			}
		}
		/// <summary>
		/// Read-only; it comes only from the stored row.
		/// </summary>
		public DateTime InsertDate
		{
			get { return this.oInsertDate; }
		}
		public DataObjectList<List> OwnerLists
		{
			get
			{
				// The first read queries by the current iPersonId and caches the result. On an
				// unsaved person that id is 0, and the cached collection is kept after Create
				// assigns a real id.
				if (this.oOwnerLists == null)
					this.oOwnerLists = new DataObjectList<List>(List.ReadByOwnerPersonId(this.iPersonId));
				return this.oOwnerLists;
			}
		}
		public DataObjectList<Comment> Comments
		{
			get
			{
				if (this.oComments == null)
					this.oComments = new DataObjectList<Comment>(Comment.ReadByPersonId(this.iPersonId));
				return this.oComments;
			}
		}
		public DataObjectList<Invitation> ClaimedInvitations
		{
			get
			{
				if (this.oClaimedInvitations == null)
					this.oClaimedInvitations = new DataObjectList<Invitation>(Invitation.ReadByClaimedPersonId(this.iPersonId));
				return this.oClaimedInvitations;
			}
		}
		#endregion

		#region Constructors & Static Instantiation
		/// <summary>
		/// A new object starts dirty. Initialize clears the flag once the fields come from storage.
		/// </summary>
		public Person()
		{
			this._bIsDirty = true;
		}

		/// <summary>
		/// Passed as the delegate that the Read methods use to build one Person per returned row.
		/// </summary>
		protected static Person Instantiate(DataRow oDataRow)
		{
			Person oPerson = new Person();

			oPerson.Initialize(oDataRow);

			return oPerson;
		}
		#endregion

		#region Instance Methods - Deeper Methods
		protected override void Initialize(DataRow oDataRow)
		{
			// Int32.Parse throws on a null or non-numeric id. The other columns use TryParse, so a
			// bad value leaves false or DateTime.MinValue instead of failing.
			this.iPersonId = Int32.Parse(oDataRow["SecurityPersonId"].ToString());
			this.sCode = oDataRow.IsNull("SecurityPersonCode") ? null : oDataRow["SecurityPersonCode"].ToString();
			Boolean.TryParse(oDataRow["SecurityPersonIsSession"].ToString(), out this.bIsSession);
			DateTime.TryParse(oDataRow["SecurityPersonLastAccessDate"].ToString(), out this.oLastAccessDate);
			DateTime.TryParse(oDataRow["SecurityPersonInsertDate"].ToString(), out this.oInsertDate);

			// reset mark
			this._bIsDirty = false;
		}

		/// <summary>
		/// Copies only the scalar fields, so this instance keeps its own child collections.
		/// CreatePerson relies on that to cascade them after the reload.
		/// </summary>
		protected override void Initialize(DataObject oDataObject)
		{
			Person oPerson = (Person)oDataObject;

			this.iPersonId = oPerson.iPersonId;
			this.sCode = oPerson.sCode;
			this.bIsSession = oPerson.bIsSession;
			this.oLastAccessDate = oPerson.oLastAccessDate;
			this.oInsertDate = oPerson.oInsertDate;

			// reset mark
			this._bIsDirty = false;
		}
		#endregion

		#region Instance Methods - Primary Methods
		public override void IgnoreOrUpdate()
		{
			this.IgnoreOrUpdate(false, false);
		}

		/// <summary>
		/// For an unsaved person (id 0) nothing happens, so detached children that were never
		/// stored are not written.
		/// </summary>
		public override void IgnoreOrUpdate(Boolean bForceUpdate, Boolean bDeepUpdate)
		{
			// if it is already persisted, then update
			if (this.iPersonId != 0)
				this.Update(bForceUpdate, bDeepUpdate);
		}

		public override DataObject CreateOrUpdate()
		{
			return this.CreateOrUpdate(false, false);
		}

		/// <summary>
		/// Example: a new Person with id 0 goes through Create, which returns this after it has
		/// been filled from the stored row. A Person with id 42 is updated and returned as is.
		/// </summary>
		public override DataObject CreateOrUpdate(Boolean bForceUpdate, Boolean bDeepUpdate)
		{
			Person oPerson;

			// if it is not yet persisted, then create 
			if (this.iPersonId == 0)
				oPerson = (Person)this.Create();
			else
			{
				this.Update(bForceUpdate, bDeepUpdate);
				oPerson = this;
			}

			return oPerson;
		}

		public override DataObject Create()
		{
			return this.CreatePerson();
		}

		public Person CreatePerson()
		{
			Person oPerson;
			// Guards against re-entry. If a child's CreateOrUpdate reaches back into this person
			// during creation, the second call skips straight to returning this.
			if (!this._bIsCreating)
			{
				this._bIsCreating = true;

				try
				{
					// create in the underlying database
					oPerson = CreatePerson(this.Code, this.IsSession,
											this.LastAccessDate);
					// Copying into this keeps the caller's reference valid and keeps any loaded
					// child collections attached.
					this.Initialize(oPerson);

					// process child collections that are new and remove deleted ones

					if (this.oOwnerLists != null && this.oOwnerLists.IsDirty)
					{
						// set the parent
						foreach (List oList in this.oOwnerLists)
							oList.OwnerPerson = oPerson;

						// create all valid items in the collection
						foreach (List oList in this.oOwnerLists)
							oList.CreateOrUpdate();
					}

					// Children get oPerson, the reloaded copy, as their parent. Equals compares
					// saved persons by id, so a later Update still treats that parent as equal to
					// this.
					if (this.oComments != null && this.oComments.IsDirty)
					{
						// set the parent
						foreach (Comment oComment in this.oComments)
							oComment.Person = oPerson;

						// create all valid items in the collection
						foreach (Comment oComment in this.oComments)
							oComment.CreateOrUpdate();
					}

					if (this.oClaimedInvitations != null && this.oClaimedInvitations.IsDirty)
					{
						// set the parent
						foreach (Invitation oInvitation in this.oClaimedInvitations)
							oInvitation.ClaimedPerson = oPerson;

						// create all valid items in the collection
						foreach (Invitation oInvitation in this.oClaimedInvitations)
							oInvitation.CreateOrUpdate();
					}

					// The row was just written from these values.
					this._bIsDirty = false;
				}
				finally
				{
					// Reset in finally so a failed insert does not block later attempts.
					this._bIsCreating = false;
				}
			}

			return this;
		}

		public static Person CreatePerson(String sCode, Boolean bIsSession,
											DateTime oLastAccessDate)
		{
			List<SqlParameter> oParams = new List<SqlParameter>();
			SqlParameter oParam;
			Int32 iPersonId;

			// A null Code is left out, so the procedure is called without @Code. Any parameter for
			// which CreateSqlParameter returns null is also skipped.
			if (sCode != null && (oParam = CreateSqlParameter("@Code", sCode)) != null)
				oParams.Add(oParam);

			if ((oParam = CreateSqlParameter("@IsSession", bIsSession)) != null)
				oParams.Add(oParam);

			if ((oParam = CreateSqlParameter("@LastAccessDate", oLastAccessDate)) != null)
				oParams.Add(oParam);

			// The value 0 is only a placeholder for the output parameter; Create returns the new
			// id.
			oParam = CreateSqlParameter("@PersonId", 0);
			oParam.Direction = ParameterDirection.Output;
			oParams.Add(oParam);

			iPersonId = Create("lsSecurityPersonCreate",
							oParams.ToArray(), typeof(Person));

			return Person.ReadById(iPersonId);
		}

		public override void Update()
		{
			this.Update(false, false);
		}

		/// <summary>
		/// With bDeepUpdate, each loaded collection is handled in this order: deleted items first,
		/// then parent links, then CreateOrUpdate on every item. This person's own row is written
		/// last. Deleted lists are deleted only if they still point to this owner. Deleted comments
		/// and invitations are detached (parent set to null) and saved, not deleted.
		/// </summary>
		public override void Update(Boolean bForceUpdate, Boolean bDeepUpdate)
		{
			if (!(this._bIsUpdating || this._IsCreating))
			{
				this._bIsUpdating = true;

				// Without bDeepUpdate, the children are not touched even if their collections are
				// dirty.
				if (bDeepUpdate)
				{
					if (this.oOwnerLists != null)
					{
						if (this.oOwnerLists.IsDirty)
						{
							// remove those items in the collection that should not be in it
							foreach (List oList in this.oOwnerLists.DeletedItems)
								if (this.Equals(oList.OwnerPerson))
									oList.Delete();

							// set the correct parent of the items in the collection
							foreach (List oOwnerList in this.oOwnerLists)
								if (!this.Equals(oOwnerList.OwnerPerson))
									oOwnerList.OwnerPerson = this;

							// Clearing the flag makes the next deep update skip the delete and
							// reparent pass. CreateOrUpdate on the items still runs each time.
							this.oOwnerLists.IsDirty = false;
						}

						// update all valid items in the collection
						foreach (List oOwnerList in this.oOwnerLists)
							oOwnerList.CreateOrUpdate();
					}

					if (this.oComments != null)
					{
						if (this.oComments.IsDirty)
						{
							// remove those items in the collection that should not be in it
							foreach (Comment oComment in this.oComments.DeletedItems)
							{
								// assign the parent to null
								oComment.Person = null;

								// in case the comment does not exist in the database
								// then ignore the request, else update 
								oComment.IgnoreOrUpdate();
							}

							// set the correct parent of the items in the collection
							foreach (Comment oComment in this.oComments)
								if (!this.Equals(oComment.Person))
									oComment.Person = this;

							this.oComments.IsDirty = false;
						}

						// update all valid items in the collection
						foreach (Comment oComment in this.oComments)
							oComment.CreateOrUpdate();
					}

					if (this.oClaimedInvitations != null)
					{
						if (this.oClaimedInvitations.IsDirty)
						{
							// remove those items in the collection that should not be in it
							foreach (Invitation oInvitation in this.oClaimedInvitations.DeletedItems)
							{
								// assign the parent to null
								oInvitation.ClaimedPerson = null;

								// in case the invitation does not exist in the database
								// then ignore the request, else update 
								oInvitation.IgnoreOrUpdate();
							}

							// set the correct parent of the items in the collection
							foreach (Invitation oInvitation in this.oClaimedInvitations)
								if (!this.Equals(oInvitation.ClaimedPerson))
									oInvitation.ClaimedPerson = this;

							this.oClaimedInvitations.IsDirty = false;
						}

						// update all valid items in the collection
						foreach (Invitation oInvitation in this.oClaimedInvitations)
							oInvitation.CreateOrUpdate();
					}
				}

				// bForceUpdate writes the row even when nothing has changed.
				if (this._bIsDirty || bForceUpdate)
				{
					// update this object 
					this.UpdateEntity();
					this._bIsDirty = false;
				}

				this._bIsUpdating = false;
			}
		}

		public override void UpdateEntity()
		{
			// Sends the four editable fields keyed by PersonId; InsertDate is not sent.
			this.Update("lsSecurityPersonUpdate",
				CreateSqlParameter("@PersonId", this.iPersonId),
				CreateSqlParameter("@Code", this.sCode),
				CreateSqlParameter("@IsSession", this.bIsSession),
				CreateSqlParameter("@LastAccessDate", this.oLastAccessDate));
		}

		/// <summary>
		/// Reading the child properties loads any collection that is still null, so every stored
		/// child is deleted before the person row. The flag stops recursion when a child's Delete
		/// calls back here.
		/// </summary>
		public override void Delete()
		{
			if (!this._bIsDeleting)
			{
				this._bIsDeleting = true;

				foreach (List oList in this.OwnerLists)
					oList.Delete();

				foreach (Comment oComment in this.Comments)
					oComment.Delete();

				foreach (Invitation oInvitation in this.ClaimedInvitations)
					oInvitation.Delete();

				this.Delete("lsSecurityPersonDelete",
							CreateSqlParameter("@PersonId", this.iPersonId));

				this._bIsDeleting = false;
			}
		}
		#endregion

		#region Static Methods
		public static Person ReadById(Int32 iPersonId)
		{
			// @OrderFieldId is fixed at 0 because only one row is expected.
			return ReadObject<Person>("lsSecurityPersonGetByPersonId",
				new SqlParameter[] {
					CreateSqlParameter("@PersonId", iPersonId),
					CreateSqlParameter("@OrderFieldId", 0) },
				new DataObject.InstantiateDelegate<Person>(Person.Instantiate));
		}

		/// <summary>
		/// Lets base-class code reload any DataObject by id without knowing its type.
		/// </summary>
		public override DataObject ReadDataObjectById(Int32 iDataObjectId)
		{
			return Person.ReadById(iDataObjectId);
		}
		#endregion

		#region Static Multiple-Row Methods

		public static Person[] ReadAll()
		{
			return Person.ReadAll(0);
		}

		public static Person[] ReadAll(Int32 iFieldId)
		{
			return ReadObjects<Person>("lsSecurityPersonGet",
				new SqlParameter[] {
					CreateSqlParameter("@OrderFieldId", iFieldId) },
				new DataObject.InstantiateDelegate<Person>(Person.Instantiate));
		}
		#endregion

		#region Instance Methods - Multiple-Row Methods

		/// <summary>
		/// These instance helpers query with this person's id on every call. They neither use nor
		/// fill the cached collections.
		/// </summary>
		public List[] ReadOwnerListsByNameField(String sListName)
		{
			return this.ReadOwnerListsByNameField(sListName, 0);
		}

		public List[] ReadOwnerListsByNameField(String sListName, Int32 iFieldId)
		{
			return List.ReadByOwnerPersonIdAndNameField(this.iPersonId,
														sListName, iFieldId);
		}

		public List[] ReadOwnerListsByCodeField(String sListCode)
		{
			return this.ReadOwnerListsByCodeField(sListCode, 0);
		}

		public List[] ReadOwnerListsByCodeField(String sListCode, Int32 iFieldId)
		{
			return List.ReadByOwnerPersonIdAndCodeField(this.iPersonId,
														sListCode, iFieldId);
		}

		public List[] ReadOwnerListsByIsCartField(Boolean bListIsCart)
		{
			return this.ReadOwnerListsByIsCartField(bListIsCart, 0);
		}

		public List[] ReadOwnerListsByIsCartField(Boolean bListIsCart, Int32 iFieldId)
		{
			return List.ReadByOwnerPersonIdAndIsCartField(this.iPersonId,
															bListIsCart, iFieldId);
		}

		public Comment[] ReadCommentsByListId(Int32 iListId)
		{
			return this.ReadCommentsByListId(iListId, 0);
		}

		public Comment[] ReadCommentsByListId(Int32 iListId, Int32 iFieldId)
		{
			return Comment.ReadByPersonIdAndListId(this.iPersonId,
													iListId, iFieldId);
		}

		public Invitation[] ReadClaimedInvitationsByListId(Int32 iListId)
		{
			return this.ReadClaimedInvitationsByListId(iListId, 0);
		}

		public Invitation[] ReadClaimedInvitationsByListId(Int32 iListId, Int32 iFieldId)
		{
			return Invitation.ReadByListIdAndClaimedPersonId(iListId,
															this.iPersonId, iFieldId);
		}

		public Invitation[] ReadClaimedInvitationsByEMailField(String sInvitationEMail)
		{
			return this.ReadClaimedInvitationsByEMailField(sInvitationEMail, 0);
		}

		public Invitation[] ReadClaimedInvitationsByEMailField(String sInvitationEMail, Int32 iFieldId)
		{
			return Invitation.ReadByClaimedPersonIdAndEMailField(this.iPersonId,
																sInvitationEMail, iFieldId);
		}

		public Invitation[] ReadClaimedInvitationsByCodeField(String sInvitationCode)
		{
			return this.ReadClaimedInvitationsByCodeField(sInvitationCode, 0);
		}

		public Invitation[] ReadClaimedInvitationsByCodeField(String sInvitationCode, Int32 iFieldId)
		{
			return Invitation.ReadByClaimedPersonIdAndCodeField(this.iPersonId,
																sInvitationCode, iFieldId);
		}

		#endregion

		#region Static Multiple-Row Methods

		public static Person[] ReadByCodeField(String sCodeValue)
		{
			return Person.ReadByCodeField(sCodeValue, 0);
		}

		/// <summary>
		/// The result is an array, since more than one person can share a code value.
		/// </summary>
		public static Person[] ReadByCodeField(String sCodeValue, Int32 iFieldId)
		{
			return ReadObjects<Person>("lsSecurityPersonGetByCodeField",
				new SqlParameter[] {
					CreateSqlParameter("@CodeValue", sCodeValue),
					CreateSqlParameter("@OrderFieldId", iFieldId) },
				new DataObject.InstantiateDelegate<Person>(Person.Instantiate));
		}

		public static Person[] ReadByIsSessionField(Boolean bIsSessionValue)
		{
			return Person.ReadByIsSessionField(bIsSessionValue, 0);
		}

		public static Person[] ReadByIsSessionField(Boolean bIsSessionValue, Int32 iFieldId)
		{
			return ReadObjects<Person>("lsSecurityPersonGetByIsSessionField",
				new SqlParameter[] {
					CreateSqlParameter("@IsSessionValue", bIsSessionValue),
					CreateSqlParameter("@OrderFieldId", iFieldId) },
				new DataObject.InstantiateDelegate<Person>(Person.Instantiate));
		}

		#endregion

		#region Implementation of IEquatable<Person>
		public Boolean Equals(Person oOtherPerson)
		{
			// Equality rests on GetHashCode. Two saved instances that both hold id 7 are equal. An
			// unsaved instance falls back to the base class's hash code, and null always gives
			// false.
			return (oOtherPerson == null || this.GetHashCode() != oOtherPerson.GetHashCode()) ? false : true;
		}
		#endregion

		#region Overridden Methods
		public override bool Equals(object oObject)
		{
			return (oObject is Person) ? this.Equals((Person)oObject) : false;
		}

		public override int GetHashCode()
		{
			// Example: PersonId 7 hashes as 7.GetHashCode(), which is 7. PersonId 0 uses
			// base.GetHashCode().
			return (this.PersonId == 0) ? base.GetHashCode() : this.PersonId.GetHashCode();
		}
		#endregion
	}
}
