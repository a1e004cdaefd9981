/*
 * Maps one stored comment row to an object that reads, creates, updates and deletes itself through
 * named stored procedures. Rows come back through ReadObject or ReadObjects, which build each
 * instance with Instantiate and Initialize(DataRow). Setters raise the dirty flag only when a
 * value really changes, and Update writes the row only when that flag is set or an update is
 * forced. Person and List are loaded lazily from their stored ids. Creating and updating save the
 * related objects too, with flags that stop a nested call from re-entering.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;

using Swift.OBSARIX.ListService.Data.Abstract;

using Swift.OBSARIX.ListService.Data.Security;

namespace Swift.OBSARIX.ListService.Data.ListService
{
  [ Serializable() ]
  public class Comment : DataObject
  {
    private int       iCommentId;
    private string    sName;
    private string    sText;
    private DateTime  oInsertDate;
    /// <summary>
    /// Holds the person id; bIsPersonIdNull marks a comment without a person, which is a different
    /// state from an id of 0.
    /// </summary>
    private int       iPersonId;
    private Person    oPerson;
    private bool      bIsPersonIdNull;
    private int       iListId;
    private List      oList;

    /// <summary>
    /// CommentId is READ ONLY
    /// </summary>
    public int CommentId
    {
      get { return iCommentId; }
    }

    public string Name
    {
      get { return sName; }
      set { if (sName != value) { _bIsDirty = true; sName = value; } }
    }

    public string Text
    {
      get { return sText; }
      set { if (sText != value) { _bIsDirty = true; sText = value; } }
    }

    /// <summary>
    /// InsertDate is READ ONLY
    /// </summary>
    public DateTime InsertDate
    {
      get { return oInsertDate; }
    }

    public Person Person
    {
      get
      {
        // Loads the person from iPersonId on first read unless the id is marked null, then keeps
        // the loaded object.
        if (oPerson == null && !bIsPersonIdNull)
        {
          oPerson = Person.ReadById(iPersonId);
        }
        return oPerson;
      }
      // Assigns only when the value differs from the current person. Null onto an empty comment
      // with id 0 does nothing. Null while the id is 5 but not yet loaded clears it to 0, marks it
      // null and sets dirty. Any new person that is not Equal to the loaded one is stored with its
      // PersonId.
      set { if (!((iPersonId == 0 || value != null) && (oPerson != null || value == null) && (oPerson == null || oPerson.Equals(value)))) { iPersonId = (oPerson = value) == null ? 0 : oPerson.PersonId; bIsPersonIdNull = oPerson == null; _bIsDirty = true; } }
    }

    public List List
    {
      get
      {
        if (oList == null)
        {
          oList = List.ReadById(iListId);
        }
        return oList;
      }
      // Same change test as the Person setter, applied to the list; there is no null marker, so
      // clearing the list leaves an id of 0.
      set { if (!((iListId == 0 || value != null) && (oList != null || value == null) && (oList == null || oList.Equals(value)))) { iListId = (oList = value) == null ? 0 : oList.ListId; _bIsDirty = true; } }
    }

    public Comment()
    {
      // A new object counts as dirty because nothing of it is stored yet.
      _bIsDirty = true;
    }

    /// <summary>
    /// Only to be used internally
    /// </summary>
    protected static Comment Instantiate(DataRow oDataRow)
    {
      Comment oComment = new Comment();
      oComment.Initialize(oDataRow);
      return oComment;
    }

    protected override void Initialize(DataRow oDataRow)
    {
      // The id column must exist and hold an integer, or int.Parse throws.
      iCommentId = int.Parse(oDataRow["ListServiceCommentId"].ToString());
      sName = oDataRow.IsNull("ListServiceCommentName") ? null : oDataRow["ListServiceCommentName"].ToString();
      // The text column may be absent from the result set, and then Text stays null.
      sText = oDataRow.Table.Columns.Contains("ListServiceCommentText") && !oDataRow.IsNull("ListServiceCommentText") ? oDataRow["ListServiceCommentText"].ToString() : null;
      // If the date does not parse, TryParse leaves InsertDate at DateTime.MinValue.
      DateTime.TryParse(oDataRow["ListServiceCommentInsertDate"].ToString(), out oInsertDate);
      // The person counts as null both for a database null and for a value that fails to parse.
      bIsPersonIdNull = oDataRow.IsNull("ListServiceCommentPersonId") ? true : !int.TryParse(oDataRow["ListServiceCommentPersonId"].ToString(), out iPersonId);
      int.TryParse(oDataRow["ListServiceCommentListId"].ToString(), out iListId);

      _bIsDirty = false;
    }

    /// <summary>
    /// Copies the stored fields from another instance, such as the freshly read row in
    /// CreateComment, and marks this one clean.
    /// </summary>
    protected override void Initialize(DataObject oDataObject)
    {
      Comment oComment = (Comment)oDataObject;

      iCommentId = oComment.iCommentId;
      sName = oComment.sName;
      sText = oComment.sText;
      oInsertDate = oComment.oInsertDate;
      bIsPersonIdNull = oComment.bIsPersonIdNull;

      _bIsDirty = false;
    }
    public override void IgnoreOrUpdate()
    {
      IgnoreOrUpdate(false, false);
    }
    public override void IgnoreOrUpdate(bool bForceUpdate, bool bDeepUpdate)
    {
      // Unsaved comments, with an id of 0, are skipped rather than created.
      if (iCommentId != 0)
      {
        Update(bForceUpdate, bDeepUpdate);
      }
    }
    public override DataObject CreateOrUpdate()
    {
      return CreateOrUpdate(false, false);
    }
    public override DataObject CreateOrUpdate(bool bForceUpdate, bool bDeepUpdate)
    {
      Comment oComment;

      // An id of 0 means not yet stored, so the comment is inserted; otherwise it is updated in
      // place.
      if (iCommentId == 0)
      {
        oComment = (Comment)Create();
      }
      else
      {
        Update(bForceUpdate, bDeepUpdate);
        oComment = this;
      }
      return oComment;
    }


    public override DataObject Create()
    {
      return CreateComment();
    }
    public Comment CreateComment()
    {
      // A nested call made while a create is under way returns this instance without doing
      // anything.
      if (!_bIsCreating)
      {
        _bIsCreating = true;

        try
        {
          // The list must be saved before the insert, because the static CreateComment throws
          // unless the list has a nonzero ListId.
          if (oList != null)
          {
            oList = (List)oList.CreateOrUpdate(false, true);
            iListId = oList.ListId;
          }
          // The getters pass through here, so an unloaded list is read by iListId first.
          Initialize(CreateComment(Name, Text, Person, List));
          // The person is saved after the row exists, and UpdateEntity then writes its id onto the
          // row.
          if (oPerson != null)
          {
            oPerson = (Person)oPerson.CreateOrUpdate(false, true);
            iPersonId = oPerson.PersonId;
            bIsPersonIdNull = false;
          }


          UpdateEntity();

          _bIsDirty = false;
        }
        finally
        {
          // Clears the flag even when the insert throws, so a later create is not blocked.
          _bIsCreating = false;
        }
      }
      return this;
    }

    public static Comment CreateComment(string sName, string sText, Person oPerson, List oList)
    {
      List<SqlParameter> oParameters = new List<SqlParameter>();

      SqlParameter oSqlParameter;
      // Name and text are sent only when not null.
      if (sName != null && (oSqlParameter = DataObject.CreateSqlParameter("@Name", sName)) != null) { oParameters.Add(oSqlParameter); }
      if (sText != null && (oSqlParameter = DataObject.CreateSqlParameter("@Text", sText)) != null) { oParameters.Add(oSqlParameter); }
      if (oPerson != null && oPerson.PersonId != 0) { oParameters.Add(DataObject.CreateSqlParameter("@PersonId", oPerson.PersonId)); }
      if (oList != null && oList.ListId != 0) { oParameters.Add(DataObject.CreateSqlParameter("@ListId", oList.ListId)); }
      else { throw new Exception("Related Object [List] was expected, but was not provided."); }

      // The procedure returns the new id through this output parameter.
      SqlParameter oCommentId = CreateSqlParameter("@CommentId", 0); oCommentId.Direction = ParameterDirection.Output; oParameters.Add(oCommentId);
      int iCommentId = Create("lsListServiceCommentCreate", oParameters.ToArray(), typeof(Comment));

      // Re-reads the stored row, so the result carries InsertDate, which has no setter.
      return ReadById(iCommentId);
    }


    public override void Update()
    {
      Update(false, false);
    }

    public override void Update(bool bForceUpdate, bool bDeepUpdate)
    {
      if (!_bIsUpdating && !_IsCreating)
      {
        _bIsUpdating = true;

        // A deep update saves the person and list first and takes their possibly new ids before
        // the comment row is written.
        if (bDeepUpdate)
        {
          if (oPerson != null)
          {
            oPerson = (Person)oPerson.CreateOrUpdate(bForceUpdate, bDeepUpdate);
            iPersonId = oPerson.PersonId;
          }
          if (oList != null)
          {
            oList = (List)oList.CreateOrUpdate(bForceUpdate, bDeepUpdate);
            iListId = oList.ListId;
          }
        }


        if (_bIsDirty || bForceUpdate)
        {
          UpdateEntity();
          _bIsDirty = false;
        }
        _bIsUpdating = false;
      }
    }
    public override void UpdateEntity()
    {
      // Sends every column, not only the changed ones, and passes null for the person when it is
      // marked null.
      this.Update("lsListServiceCommentUpdate", new SqlParameter[]{ CreateSqlParameter("@CommentId", iCommentId), CreateSqlParameter("@Name", sName), CreateSqlParameter("@Text", sText), CreateSqlParameter("@PersonId", bIsPersonIdNull ? null : (object)iPersonId), CreateSqlParameter("@ListId", iListId) });
    }

    public override void Delete()
    {
      if (!_bIsDeleting)
      {
        _bIsDeleting = true;
        // The flag stops a nested delete of this object from running the procedure again.
        this.Delete("lsListServiceCommentDelete", new SqlParameter[] { CreateSqlParameter("@CommentId", iCommentId) });
        _bIsDeleting = false;
      }
    }


    public static Comment ReadById(int iCommentId)
    {
      // Order field 0 is sent even though the lookup is by a single id.
      return ReadObject<Comment>("lsListServiceCommentGetByCommentId", new SqlParameter[] { CreateSqlParameter("@CommentId", iCommentId), CreateSqlParameter("@OrderFieldId", 0) }, Comment.Instantiate);
    }
    public override DataObject ReadDataObjectById(int iDataObjectId)
    {
      return ReadById(iDataObjectId);
    }


    public static Comment[] ReadAll()
    {
      return ReadAll(0);
    }

    public static Comment[] ReadAll(int iFieldId)
    {
      // iFieldId is sent as @OrderFieldId; the overload without an argument sends 0.
      return ReadObjects<Comment>("lsListServiceCommentGet", new SqlParameter[]{ CreateSqlParameter("@OrderFieldId", iFieldId) }, Comment.Instantiate);
    }
    public static Comment[] ReadByPersonIdAndListId(int iPersonId, int iListId)
    {
      return ReadByPersonIdAndListId(iPersonId, iListId, 0);
    }

    public static Comment[] ReadByPersonIdAndListId(int iPersonId, int iListId, int iFieldId)
    {
      return ReadObjects<Comment>("lsListServiceCommentGetByPersonIdAndListId", new SqlParameter[]{ CreateSqlParameter("@PersonId", iPersonId), CreateSqlParameter("@ListId", iListId), CreateSqlParameter("@OrderFieldId", iFieldId) }, Comment.Instantiate);
    }
    public static Comment[] ReadByPersonId(int iPersonId)
    {
      return ReadByPersonId(iPersonId, 0);
    }

    public static Comment[] ReadByPersonId(int iPersonId, int iFieldId)
    {
      return ReadObjects<Comment>("lsListServiceCommentGetByPersonId", new SqlParameter[]{ CreateSqlParameter("@PersonId", iPersonId), CreateSqlParameter("@OrderFieldId", iFieldId) }, Comment.Instantiate);
    }
    public static Comment[] ReadByListId(int iListId)
    {
      return ReadByListId(iListId, 0);
    }

    public static Comment[] ReadByListId(int iListId, int iFieldId)
    {
      return ReadObjects<Comment>("lsListServiceCommentGetByListId", new SqlParameter[]{ CreateSqlParameter("@ListId", iListId), CreateSqlParameter("@OrderFieldId", iFieldId) }, Comment.Instantiate);
    }
    public bool Equals(Comment oOtherComment)
    {
      // Two comments are equal when their hash codes match, which for stored comments means the
      // same CommentId.
      return oOtherComment != null && GetHashCode() == oOtherComment.GetHashCode();
    }
    public override bool Equals(object oObject)
    {
      return oObject is Comment ? Equals((Comment)oObject) : false;
    }
    public override int GetHashCode()
    {
      // Unsaved comments have no id yet, so they fall back to the base hash code.
      return CommentId == 0 ? base.GetHashCode() : CommentId.GetHashCode();
    }

    public static int FIELD_COMMENTID = 0,
                      FIELD_NAME = 1,
                      FIELD_TEXT = 2,
                      FIELD_INSERTDATE = 3,
                      FIELD_PERSONID = 4,
                      FIELD_LISTID = 5;
  }
}
