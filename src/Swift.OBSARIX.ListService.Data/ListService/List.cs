/*
 * Maps one row of the list table to an object that is read, created, updated and deleted through
 * stored procedures, with the owner person and the list's performances, comments and invitations
 * as lazily loaded related objects. Rows come in through Instantiate and Initialize. Setters mark
 * the object dirty only when a value really changes. The save entry points choose insert or update
 * from ListId: creating saves the owner first, inserts the row, rereads it to get the new id, then
 * saves loaded children against it. Deep updates and deletes cascade through the child
 * collections, and flags inherited from DataObject stop each operation from re-entering itself.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using Swift.OBSARIX.ListService.Data;
using Swift.OBSARIX.ListService.Data.Abstract;
using Swift.OBSARIX.ListService.Data.Security;

namespace Swift.OBSARIX.ListService.Data.ListService {
        [Serializable]
        public class List : DataObject {

                #region Member Variables

                /// <summary>
                /// Zero means the list has not been inserted yet; the save methods branch on this
                /// value and GetHashCode switches to object identity for it.
                /// </summary>
                private int iListId = 0;
                private string sName = null;
                private string sCode = null;
                private Boolean bIsCart = false;
                /// <summary>
                /// DateTime.MinValue is the "unset" value here and is also what Initialize leaves
                /// when the column does not parse.
                /// </summary>
                private DateTime oLastAccessDate = DateTime.MinValue;
                private DateTime oInsertDate = DateTime.MinValue;
                /// <summary>
                /// The owner is tracked twice: this id is what gets written to the database, while
                /// oOwnerPerson is the cached object. The OwnerPerson setter and the save methods
                /// keep them in step.
                /// </summary>
                private int iOwnerPersonId = 0;
                private Swift.OBSARIX.ListService.Data.Security.Person oOwnerPerson = null;
                /// <summary>
                /// The child collections stay null until their property is first read. Update and
                /// CreateList skip a null collection, so children that were never loaded are never
                /// saved.
                /// </summary>
                private DataObjectList<ListPerformance> oListPerformances = null;
                private DataObjectList<Comment> oComments = null;
                private DataObjectList<Swift.OBSARIX.ListService.Data.Security.Invitation> oInvitations = null;

                #endregion

                #region Field Variables

                public static int FIELD_LISTID              = 0;
                public static int FIELD_NAME                = 1;
                public static int FIELD_CODE                = 2;
                public static int FIELD_ISCART              = 3;
                public static int FIELD_LASTACCESSDATE      = 4;
                public static int FIELD_INSERTDATE          = 5;
                public static int FIELD_OWNERPERSONID       = 6;

                #endregion

                #region Properties

                /// <summary>
                /// Read-only: only Initialize sets the id, after a database read or a create.
                /// </summary>
                public int ListId {
                        get { return this.iListId; }
                        }

                public String Name {
                        get { return this.sName; }
                        // Assigning an equal string, compared by value, leaves the dirty flag
                        // alone, so a save with nothing changed skips UpdateEntity.
                        set { if (this.sName != value) { this._bIsDirty = true; this.sName = value; } }
                        }

                public String Code {
                        get { return this.sCode; }
                        set { if (this.sCode != value) { this._bIsDirty = true; this.sCode = value; } }
                        }

                public Boolean IsCart {
                        get { return this.bIsCart; }
                        set { if (this.bIsCart != value) { this._bIsDirty = true; this.bIsCart = value; } }
                        }

                public DateTime LastAccessDate {
                        get { return this.oLastAccessDate; }
                        set { if (this.oLastAccessDate != value) { this._bIsDirty = true; this.oLastAccessDate = value; } }
                        }

                /// <summary>
                /// Read-only and filled only from the database row, so a list that has not been
                /// inserted reports DateTime.MinValue.
                /// </summary>
                public DateTime InsertDate {
                        get { return this.oInsertDate; }
                        }

                public Swift.OBSARIX.ListService.Data.Security.Person OwnerPerson {
                        // On first read the owner is loaded by iOwnerPersonId and then cached.
                        // Later changes to iOwnerPersonId made through other paths do not reload
                        // it.
                        get { if (this.oOwnerPerson == null) { this.oOwnerPerson = Swift.OBSARIX.ListService.Data.Security.Person.ReadById(this.iOwnerPersonId); } return oOwnerPerson; }
                        // Assigns and marks dirty unless nothing changed. Assigning null when no
                        // owner is cached and the id is already 0 does nothing. Assigning an equal
                        // person to a cached owner does nothing. Assigning any person while none
                        // is cached always assigns, even if the ids match. Example: id 5 with
                        // nothing cached, then null assigned, gives id 0 and dirty. An unsaved
                        // person contributes PersonId 0 until CreateList saves it.
                        set { if (!((this.iOwnerPersonId == 0 || value != null) && (this.oOwnerPerson != null || value == null) && (this.oOwnerPerson == null || this.oOwnerPerson.Equals(value)))) { this.iOwnerPersonId = (this.oOwnerPerson = value) == null ? 0 : this.oOwnerPerson.PersonId; this._bIsDirty = true; }}
                        }

                public DataObjectList<ListPerformance> ListPerformances {
                        // Loads once from the database by the current iListId and caches the
                        // wrapper. On an unsaved list the query runs with id 0.
                        get { if (this.oListPerformances == null) { this.oListPerformances = new DataObjectList<ListPerformance>(ListPerformance.ReadByListId(this.iListId)); } return this.oListPerformances; }
                        }

                public DataObjectList<Comment> Comments {
                        get { if (this.oComments == null) { this.oComments = new DataObjectList<Comment>(Comment.ReadByListId(this.iListId)); } return this.oComments; }
                        }

                public DataObjectList<Swift.OBSARIX.ListService.Data.Security.Invitation> Invitations {
                        get { if (this.oInvitations == null) { this.oInvitations = new DataObjectList<Swift.OBSARIX.ListService.Data.Security.Invitation>(Swift.OBSARIX.ListService.Data.Security.Invitation.ReadByListId(this.iListId)); } return this.oInvitations; }
                        }

                #endregion

                #region Static Methods

                /// <summary>
                /// Factory that ReadObject and ReadObjects call once per returned row. It is
                /// protected, so outside code gets instances only through the Read methods or the
                /// public constructor.
                /// </summary>
                protected static List Instantiate(DataRow oDataRow) {
                        List oList = new List();
                        oList.Initialize(oDataRow);
                        return oList;
                        }

                #endregion

                #region Initialization Methods

                public List() : base() {
                        // A new object starts dirty, so the first save writes it even if no setter
                        // was called.
                        this._bIsDirty = true;
                        }

                protected override void Initialize(DataRow oDataRow) {
                        // The id column is required: Int32.Parse throws if it is null or not
                        // numeric.
                        this.iListId = Int32.Parse(oDataRow["ListServiceListId"].ToString());
                        this.sName = oDataRow.IsNull("ListServiceListName") ? null : oDataRow["ListServiceListName"].ToString();
                        this.sCode = oDataRow.IsNull("ListServiceListCode") ? null : oDataRow["ListServiceListCode"].ToString();
                        // TryParse sets its output to the type's default on failure. A null column
                        // therefore does not parse and yields false, DateTime.MinValue or 0
                        // instead of throwing.
                        Boolean.TryParse(oDataRow["ListServiceListIsCart"].ToString(), out this.bIsCart);
                        DateTime.TryParse(oDataRow["ListServiceListLastAccessDate"].ToString(), out this.oLastAccessDate);
                        DateTime.TryParse(oDataRow["ListServiceListInsertDate"].ToString(), out this.oInsertDate);
                        int.TryParse(oDataRow["ListServiceListOwnerPersonId"].ToString(), out this.iOwnerPersonId);
                        // Cleared last, because the values just loaded match the database.
                        this._bIsDirty = false;
                        }

                /// <summary>
                /// Copies the freshly created list's identity and scalar fields into this instance,
                /// so the caller's object becomes the persisted one. Cached child collections on
                /// this instance are left as they were.
                /// </summary>
                protected override void Initialize(DataObject oDataObject) {
                        List oList = (List)oDataObject;
                        this.iListId = oList.iListId;
                        this.sName = oList.sName;
                        this.sCode = oList.sCode;
                        this.bIsCart = oList.bIsCart;
                        this.oLastAccessDate = oList.oLastAccessDate;
                        this.oInsertDate = oList.oInsertDate;
                        // The copied state came straight from the database, so nothing is pending.
                        this._bIsDirty = false;
                        }

                #endregion

                #region Create or Update Methods

        public override void IgnoreOrUpdate() {
                // Uses no forced write and no cascade.
                IgnoreOrUpdate(false, false);
        }

        /// <summary>
        /// Saves only lists that already exist (nonzero id). An unsaved list is left untouched
        /// instead of being inserted.
        /// </summary>
        public override void IgnoreOrUpdate(bool bForceUpdate, bool bDeepUpdate) {
                if (iListId != 0) {
                        Update(bForceUpdate, bDeepUpdate);
                }
        }

        public override DataObject CreateOrUpdate() {
                return this.CreateOrUpdate(false, false);
        }
        
        /// <summary>
        /// Id 0 means insert. Create ignores both flags and always saves the owner deeply.
        /// Otherwise the update runs and this same instance is returned.
        /// </summary>
        public override DataObject CreateOrUpdate(bool bForceUpdate, bool bDeepUpdate) {
                if (iListId == 0) {
                        return Create();
                } else
                {
                        Update(bForceUpdate, bDeepUpdate);
                        return this;
                }
        }

        public override DataObject Create() {
                return CreateList();
        }

        /// <summary>
        /// Instance create. While _bIsCreating is set, a nested call made from cascading saves
        /// returns this at once instead of inserting a second row.
        /// </summary>
        public List CreateList() {
                if (!_bIsCreating) {
                        this._bIsCreating = true;

                        try {
                                //create object to reference
                                if (oOwnerPerson != null) {
                                // The owner is saved first, because the static CreateList refuses
                                // an owner whose PersonId is 0. The returned object replaces the
                                // cached one so its new id is picked up.
                                oOwnerPerson = (Swift.OBSARIX.ListService.Data.Security.Person)oOwnerPerson.CreateOrUpdate(false, true);
                                iOwnerPersonId = oOwnerPerson.PersonId;
                                }


                                // Passes OwnerPerson through the property getter, so when no owner
                                // object is cached it is loaded from iOwnerPersonId.
                                List oList = CreateList(Name, Code, IsCart, LastAccessDate, OwnerPerson);

                                // After this copy, ListId is the new database id. oList and this
                                // then compare equal through GetHashCode, which both base on that
                                // id.
                                Initialize(oList);

                                //set update
                                if (oListPerformances != null && oListPerformances.IsDirty) {
                                // Children point at oList rather than this. Equality is by ListId,
                                // so later Update calls see them as belonging to this list.
                                // Collections that are clean or were never loaded are skipped.
                                foreach (ListPerformance oListPerformance in oListPerformances) {
                                oListPerformance.List = oList;
                                }

                                foreach (ListPerformance oListPerformance in oListPerformances) {
                                        // Each child is created or updated only after every child
                                        // has been repointed, so no child is saved still referring
                                        // to an unsaved list.
                                        oListPerformance.CreateOrUpdate();
                                        }
                                        }

                        // Same two-pass repoint-then-save as for performances, applied to
                        // comments.
                        if (oComments != null && oComments.IsDirty) {
                                foreach (Comment oComment in oComments) {
                                oComment.List = oList;
                                }

                                foreach (Comment oComment in oComments) {
                                        oComment.CreateOrUpdate();
                                        }
                                        }

                        // Same two-pass repoint-then-save, applied to invitations.
                        if (oInvitations != null && oInvitations.IsDirty) {
                                foreach (Swift.OBSARIX.ListService.Data.Security.Invitation oInvitation in oInvitations) {
                                oInvitation.List = oList;
                                }

                                foreach (Swift.OBSARIX.ListService.Data.Security.Invitation oInvitation in oInvitations) {
                                        oInvitation.CreateOrUpdate();
                                        }
                                        }



                                // Reached only if every step above succeeded. An exception skips
                                // it, yet the finally block still clears the guard so a later
                                // retry can run.
                                this._bIsDirty = false;
                        } finally {
                                this._bIsCreating = false;
                        }
                        }

                return this;
                }

                /// <summary>
                /// Static insert. Builds the parameter list, runs the create procedure, then
                /// rereads the row so the returned object carries database-assigned values such as
                /// the id and insert date.
                /// </summary>
                public static List CreateList(string sName, string sCode, Boolean bIsCart, DateTime oLastAccessDate, Swift.OBSARIX.ListService.Data.Security.Person oOwnerPerson) {
                        List<SqlParameter> oParameters = new List<SqlParameter>();
                        SqlParameter oParameter;
                        int iListId;
                        // Null name or code is omitted from the call rather than sent as a
                        // parameter.
                        if (sName != null && (oParameter = DataObject.CreateSqlParameter("@Name", sName)) != null) {
                                oParameters.Add(oParameter);
                        }
                        if (sCode != null && (oParameter = DataObject.CreateSqlParameter("@Code", sCode)) != null) {
                                oParameters.Add(oParameter);
                        }
                        if ((oParameter = DataObject.CreateSqlParameter("@IsCart", bIsCart)) != null) {
                                oParameters.Add(oParameter);
                        }
                        if ((oParameter = DataObject.CreateSqlParameter("@LastAccessDate", oLastAccessDate)) != null) {
                                oParameters.Add(oParameter);
                        }
                        
                        //required parameter
                        if (oOwnerPerson != null && oOwnerPerson.PersonId != 0) {
                                // An owner with a nonzero id is mandatory. A missing or unsaved
                                // owner throws before any database call is made.
                                oParameters.Add(DataObject.CreateSqlParameter("@OwnerPersonId", oOwnerPerson.PersonId));
                        } else {
                                throw new Exception("Related Object [OwnerPerson] was expected, but was not provided.");
                        }

                        // Declared as an output parameter so the procedure can hand back the new
                        // id.
                        SqlParameter oReturnParameter = DataObject.CreateSqlParameter("@ListId", 0);
                        oReturnParameter.Direction = ParameterDirection.Output;
                        oParameters.Add(oReturnParameter);

                        // The value DataObject.Create returns is taken as the new list id.
                        iListId = DataObject.Create("lsListServiceListCreate", oParameters.ToArray(), typeof(Swift.OBSARIX.ListService.Data.ListService.List));

                        // Rereading by id gives an object built through Initialize(DataRow), the
                        // same path as any other read.
                        return List.ReadById(iListId);
                        }

                #endregion

                #region Update Methods

                public override void Update() {
                        // Shallow update: only this row is written, and only if dirty.
                        Update(false, false);
                        }

                public override void Update(Boolean bForceUpdate, Boolean bDeepUpdate) {
                // Skips work while an update or create of this object is already running. This
                // stops the child saves below, which can reach back to this list, from recursing.
                if (!_bIsUpdating && !_IsCreating) {
                _bIsUpdating = true;
                // The owner and children are touched only in a deep update; a shallow update
                // writes just this row.
                if (bDeepUpdate) {
                        //get foreign objects that changed
                        if (oOwnerPerson != null) {
                        // The owner is saved before this row so that iOwnerPersonId holds its
                        // current id when UpdateEntity writes it.
                        oOwnerPerson = (Swift.OBSARIX.ListService.Data.Security.Person)oOwnerPerson.CreateOrUpdate(bForceUpdate, true);
                        iOwnerPersonId = oOwnerPerson.PersonId;
                        }
                
                
                //cascade or replicate updates
                if (oListPerformances != null) {
                   // Only a dirty collection is reconciled. Removed items are deleted only if they
                   // still point at this list. Items added from elsewhere are repointed to this.
                   // The dirty flag is then cleared so the next update does not repeat this.
                   if (oListPerformances.IsDirty) {
                                foreach (ListPerformance oListPerformanceDel in oListPerformances.DeletedItems) {
                                        if (Equals(oListPerformanceDel.List)) { oListPerformanceDel.Delete(); }
                                        }

                                foreach (ListPerformance oListPerformanceRef in oListPerformances) {
                                        if (!Equals(oListPerformanceRef.List)) { oListPerformanceRef.List = this; }
                                        }

                      oListPerformances.IsDirty = false;
                        }

                        foreach (ListPerformance oListPerformance in oListPerformances) {
                                // Every loaded child is saved whether or not the collection was
                                // dirty, since a child's own fields may have changed.
                                oListPerformance.CreateOrUpdate();
                                }
                      }

                // Same reconcile-then-save as for performances, applied to comments.
                if (oComments != null) {
                   if (oComments.IsDirty) {
                                foreach (Comment oCommentDel in oComments.DeletedItems) {
                                        if (Equals(oCommentDel.List)) { oCommentDel.Delete(); }
                                        }

                                foreach (Comment oCommentRef in oComments) {
                                        if (!Equals(oCommentRef.List)) { oCommentRef.List = this; }
                                        }

                      oComments.IsDirty = false;
                        }

                        foreach (Comment oComment in oComments) {
                                oComment.CreateOrUpdate();
                                }
                      }

                // Same reconcile-then-save, applied to invitations.
                if (oInvitations != null) {
                   if (oInvitations.IsDirty) {
                                foreach (Swift.OBSARIX.ListService.Data.Security.Invitation oInvitationDel in oInvitations.DeletedItems) {
                                        if (Equals(oInvitationDel.List)) { oInvitationDel.Delete(); }
                                        }

                                foreach (Swift.OBSARIX.ListService.Data.Security.Invitation oInvitationRef in oInvitations) {
                                        if (!Equals(oInvitationRef.List)) { oInvitationRef.List = this; }
                                        }

                      oInvitations.IsDirty = false;
                        }

                        foreach (Swift.OBSARIX.ListService.Data.Security.Invitation oInvitation in oInvitations) {
                                oInvitation.CreateOrUpdate();
                                }
                      }

                }

                //update current object
                if (bForceUpdate || this._bIsDirty) {
                        // Forced or dirty writes the row. This runs after the owner and children
                        // so the owner id is up to date.
                        UpdateEntity();
                        this._bIsDirty = false;
                        }
                // Reset only on the path that entered the guard. An exception thrown above leaves
                // it set.
                _bIsUpdating = false;
                }

                }

                /// <summary>
                /// Writes every column on each update, not only the changed ones, and uses the
                /// cached iOwnerPersonId as the owner.
                /// </summary>
                public override void UpdateEntity() {
                        this.Update("lsListServiceListUpdate", new SqlParameter[] {
                                        CreateSqlParameter("@ListId", this.iListId),
                                        CreateSqlParameter("@Name", this.sName),
                                        CreateSqlParameter("@Code", this.sCode),
                                        CreateSqlParameter("@IsCart", this.bIsCart),
                                        CreateSqlParameter("@LastAccessDate", this.oLastAccessDate),
                                        CreateSqlParameter("@OwnerPersonId", this.iOwnerPersonId)
                                        });
                        }

                #endregion

                #region Delete Methods

                /// <summary>
                /// Deletes children first, reading each collection through its property, which
                /// loads it from the database if needed. Only then is the list row deleted. The
                /// guard stops re-entry when a child's delete reaches back to this list.
                /// </summary>
                public override void Delete() {
                if (!_bIsDeleting) {
                _bIsDeleting = true;
                foreach (ListPerformance oListPerformance in ListPerformances) {
                        oListPerformance.Delete();
                        }
                        foreach (Comment oComment in Comments) {
                        oComment.Delete();
                        }
                        foreach (Swift.OBSARIX.ListService.Data.Security.Invitation oInvitation in Invitations) {
                        oInvitation.Delete();
                        }

                        // The list row goes last, after every row read by its id has been deleted.
                        Delete("lsListServiceListDelete", new SqlParameter[] { CreateSqlParameter("@ListId", this.iListId) });
                _bIsDeleting = false;
                        }
                        }

                #endregion

                #region Read Methods

                #region Read by Unique Field Methods

                public static List ReadById(int iListId) {
                        // Returns a single list, or whatever ReadObject yields when no row
                        // matches. The order field is fixed at 0, since at most one row is
                        // expected.
                        return DataObject.ReadObject<List>("lsListServiceListGetByListId", new SqlParameter[] { CreateSqlParameter("@ListId", iListId),
                                        CreateSqlParameter("@OrderFieldId", 0)
                        }, new DataObject.InstantiateDelegate<List>(List.Instantiate));
                        }

                public override DataObject ReadDataObjectById(int iDataObjectId)
                {
                        // Lets base-class code load a list by id without knowing the concrete
                        // type.
                        return ReadById(iDataObjectId);
                }
                
                public static List[] ReadAll() {
                        return ReadAll(0);
                        }

                public static List[] ReadAll(int iFieldId) {
                        // Reads every list. The id passed as iFieldId reaches the stored procedure
                        // as @OrderFieldId.
                        return DataObject.ReadObjects<List>("lsListServiceListGet", new SqlParameter[] {
                                        CreateSqlParameter("@OrderFieldId", iFieldId)
                        }, new DataObject.InstantiateDelegate<List>(List.Instantiate));
                        }


                #endregion
                
                #region Read by Foreign Key Methods

                public static List[] ReadByOwnerPersonId(int iPersonId) {
                        return ReadByOwnerPersonId(iPersonId, 0);
                        }

                public static List[] ReadByOwnerPersonId(int iPersonId, int iFieldId) {
                        // Lists owned by the given person, as stored in the owner id column.
                        return DataObject.ReadObjects<List>("lsListServiceListGetByOwnerPersonId", new SqlParameter[] {
                                        CreateSqlParameter("@OwnerPersonId", iPersonId),
                                        CreateSqlParameter("@OrderFieldId", iFieldId)
                        }, new DataObject.InstantiateDelegate<List>(List.Instantiate));
                        }


                #endregion

                #region Read by Joined Methods

                public ListPerformance[] ReadListPerformancesByPerformanceId(int iPerformanceId) {
                        return ReadListPerformancesByPerformanceId(iPerformanceId, 0);
                        }

                public ListPerformance[] ReadListPerformancesByPerformanceId(int iPerformanceId, int iFieldId) {
                        // Instance methods like this one filter children by this list's current
                        // id. On an unsaved list they query with id 0.
                        return ListPerformance.ReadByListIdAndPerformanceId(this.iListId, iPerformanceId, iFieldId);
                        }

                public Comment[] ReadCommentsByPersonId(int iPersonId) {
                        return ReadCommentsByPersonId(iPersonId, 0);
                        }

                public Comment[] ReadCommentsByPersonId(int iPersonId, int iFieldId) {
                        // Argument order differs from the performance variant: person id first,
                        // then list id.
                        return Comment.ReadByPersonIdAndListId(iPersonId, this.iListId, iFieldId);
                        }

                public Swift.OBSARIX.ListService.Data.Security.Invitation[] ReadInvitationsByClaimedPersonId(int iClaimedPersonId) {
                        return ReadInvitationsByClaimedPersonId(iClaimedPersonId, 0);
                        }

                public Swift.OBSARIX.ListService.Data.Security.Invitation[] ReadInvitationsByClaimedPersonId(int iClaimedPersonId, int iFieldId) {
                        // Invitations of this list that were claimed by the given person.
                        return Swift.OBSARIX.ListService.Data.Security.Invitation.ReadByListIdAndClaimedPersonId(this.iListId, iClaimedPersonId, iFieldId);
                        }


                #endregion
                #region Read by Owned Field Methods

                public Swift.OBSARIX.ListService.Data.Security.Invitation[] ReadInvitationsByEMailField(string sInvitationEMail) {
                        return ReadInvitationsByEMailField(sInvitationEMail, 0);
                        }

                public Swift.OBSARIX.ListService.Data.Security.Invitation[] ReadInvitationsByEMailField(string sInvitationEMail, int iFieldId) {
                        // Looks up this list's invitations by the e-mail value.
                        return Swift.OBSARIX.ListService.Data.Security.Invitation.ReadByListIdAndEMailField(this.iListId, sInvitationEMail, iFieldId);
                        }
                        

                public Swift.OBSARIX.ListService.Data.Security.Invitation[] ReadInvitationsByCodeField(string sInvitationCode) {
                        return ReadInvitationsByCodeField(sInvitationCode, 0);
                        }

                public Swift.OBSARIX.ListService.Data.Security.Invitation[] ReadInvitationsByCodeField(string sInvitationCode, int iFieldId) {
                        // Looks up this list's invitations by the code value.
                        return Swift.OBSARIX.ListService.Data.Security.Invitation.ReadByListIdAndCodeField(this.iListId, sInvitationCode, iFieldId);
                        }
                        

                        public static List[] ReadByNameField(string sNameValue) {
                        return ReadByNameField(sNameValue, 0);
                        }

                        public static List[] ReadByNameField(string sNameValue, int iFieldId) {
                        // Static search on the name field across all owners. The match rule lives
                        // in the stored procedure.
                        return DataObject.ReadObjects<List>("lsListServiceListGetByNameField", new SqlParameter[] { CreateSqlParameter("@NameValue", sNameValue),
                                        CreateSqlParameter("@OrderFieldId", iFieldId)
                        }, new DataObject.InstantiateDelegate<List>(List.Instantiate));
                        }
                        

                        public static List[] ReadByCodeField(string sCodeValue) {
                        return ReadByCodeField(sCodeValue, 0);
                        }

                        public static List[] ReadByCodeField(string sCodeValue, int iFieldId) {
                        // Static search on the code field across all owners.
                        return DataObject.ReadObjects<List>("lsListServiceListGetByCodeField", new SqlParameter[] { CreateSqlParameter("@CodeValue", sCodeValue),
                                        CreateSqlParameter("@OrderFieldId", iFieldId)
                        }, new DataObject.InstantiateDelegate<List>(List.Instantiate));
                        }
                        

                        public static List[] ReadByIsCartField(Boolean bIsCartValue) {
                        return ReadByIsCartField(bIsCartValue, 0);
                        }

                        public static List[] ReadByIsCartField(Boolean bIsCartValue, int iFieldId) {
                        // Splits lists by the cart flag, for example true returns only cart lists.
                        return DataObject.ReadObjects<List>("lsListServiceListGetByIsCartField", new SqlParameter[] { CreateSqlParameter("@IsCartValue", bIsCartValue),
                                        CreateSqlParameter("@OrderFieldId", iFieldId)
                        }, new DataObject.InstantiateDelegate<List>(List.Instantiate));
                        }


                #endregion
                        #region Read by External Method Methods

                        public static List[] ReadByOwnerPersonIdAndNameField(int iPersonId, string sNameValue) {
                        return ReadByOwnerPersonIdAndNameField(iPersonId, sNameValue, 0);
                        }

                        public static List[] ReadByOwnerPersonIdAndNameField(int iPersonId, string sNameValue, int iFieldId) {
                        // Narrows the name search to one owner's lists.
                        return DataObject.ReadObjects<List>("lsListServiceListGetByOwnerPersonIdAndName", new SqlParameter[] { CreateSqlParameter("@OwnerPersonId", iPersonId),
                                        CreateSqlParameter("@NameValue", sNameValue),
                                        CreateSqlParameter("@OrderFieldId", iFieldId)
                        }, new DataObject.InstantiateDelegate<List>(List.Instantiate));
                        }
                        

                        public static List[] ReadByOwnerPersonIdAndCodeField(int iPersonId, string sCodeValue) {
                        return ReadByOwnerPersonIdAndCodeField(iPersonId, sCodeValue, 0);
                        }

                        public static List[] ReadByOwnerPersonIdAndCodeField(int iPersonId, string sCodeValue, int iFieldId) {
                        // Narrows the code search to one owner's lists.
                        return DataObject.ReadObjects<List>("lsListServiceListGetByOwnerPersonIdAndCode", new SqlParameter[] { CreateSqlParameter("@OwnerPersonId", iPersonId),
                                        CreateSqlParameter("@CodeValue", sCodeValue),
                                        CreateSqlParameter("@OrderFieldId", iFieldId)
                        }, new DataObject.InstantiateDelegate<List>(List.Instantiate));
                        }
                        

                        public static List[] ReadByOwnerPersonIdAndIsCartField(int iPersonId, Boolean bIsCartValue) {
                        return ReadByOwnerPersonIdAndIsCartField(iPersonId, bIsCartValue, 0);
                        }

                        public static List[] ReadByOwnerPersonIdAndIsCartField(int iPersonId, Boolean bIsCartValue, int iFieldId) {
                        // One owner's lists with the given cart flag, for example owner 12 with
                        // true returns that person's cart lists.
                        return DataObject.ReadObjects<List>("lsListServiceListGetByOwnerPersonIdAndIsCart", new SqlParameter[] { CreateSqlParameter("@OwnerPersonId", iPersonId),
                                        CreateSqlParameter("@IsCartValue", bIsCartValue),
                                        CreateSqlParameter("@OrderFieldId", iFieldId)
                        }, new DataObject.InstantiateDelegate<List>(List.Instantiate));
                        }
                        


                #endregion
                #endregion

                #region Override Object Comparison Methods

                public bool Equals(List oOtherList) {
                        // Equality goes through GetHashCode. Saved lists with the same id compare
                        // equal even as separate instances, which the Update reconciliation relies
                        // on.
                        return oOtherList != null && this.GetHashCode() == oOtherList.GetHashCode();
                        }

                public override bool Equals(Object oObject) {
                        // Non-List arguments, including null, are never equal.
                        return (oObject) is List && Equals((List)oObject);
                        }

                public override int GetHashCode() {
                        // A saved list hashes to its id, for example id 7 gives 7. An unsaved list
                        // (id 0) falls back to the base hash, so two new lists stay distinct from
                        // each other.
                        return this.ListId == 0 ? base.GetHashCode() : this.ListId.GetHashCode();
                        }

                #endregion
        }
}
