#region Swift

using System;
using System.Collections.Generic;

#endregion
#region Framework

using System.Data;
using System.Data.SqlClient;

using Swift.OBSARIX.ListService.Data.Abstract;

#endregion

#region NameSpace

namespace Swift.OBSARIX.ListService.Data.Security
{

    #region Class: Invitation

    /// <summary>
    /// Data object for one security invitation row. A related List with a nonzero ListId is
    /// required to create it. The claimed person is optional, and its absence is tracked by
    /// bIsClaimedPersonIdNull rather than by the id value.
    /// </summary>
    [Serializable()]
    public class Invitation : DataObject
    {

        #region Constants: Fields

        /////////////////////////////////////////////////////////////

        /// <summary>
        /// Represents the name of the field InvitationId.
        /// </summary>
        public static int FIELD_INVITATIONID = 0;

        /// <summary>
        /// Represents the name of the field Inviter.
        /// </summary>
        public static int FIELD_INVITER = 1;

        /// <summary>
        /// Represents the name of the field Name.
        /// </summary>
        public static int FIELD_NAME = 2;

        /// <summary>
        /// Represents the name of the field EMail.
        /// </summary>
        public static int FIELD_EMAIL = 3;

        /// <summary>
        /// Represents the name of the field Code.
        /// </summary>
        public static int FIELD_CODE = 4;

        /// <summary>
        /// Represents the name of the field Message.
        /// </summary>
        public static int FIELD_MESSAGE = 5;

        /// <summary>
        /// Represents the name of the field InsertDate.
        /// </summary>
        public static int FIELD_INSERTDATE = 6;

        /// <summary>
        /// Represents the name of the field ListId.
        /// </summary>
        public static int FIELD_LISTID = 7;

        /// <summary>
        /// Represents the name of the field ClaimedPersonId.
        /// </summary>
        public static int FIELD_CLAIMEDPERSONID = 8;

        /////////////////////////////////////////////////////////////

        #endregion

        #region Fields

        /////////////////////////////////////////////////////////////

        private int iInvitationId;
        private string sInviter;
        private string sName;
        private string sEMail;
        private string sCode;
        private string sMessage;
        private DateTime oInsertDate;
        private int iListId;
        private Swift.OBSARIX.ListService.Data.ListService.List oList;
        private int iClaimedPersonId;
        private Person oClaimedPerson;
        /// <summary>
        /// iClaimedPersonId is meaningful only while this flag is false. A new instance starts with
        /// false, so reading ClaimedPerson on an unsaved instance looks up person id 0.
        /// </summary>
        private Boolean bIsClaimedPersonIdNull;
        
        /////////////////////////////////////////////////////////////

        #endregion

        #region Properties

        /////////////////////////////////////////////////////////////

        /// <summary>
        /// Gets the InvitationId represented by this instance of DataObject.
        /// </summary>
        public int InvitationId
        {
            get { return iInvitationId; }
        }

        /// <summary>
        /// Gets or sets the Inviter represented by this instance of DataObject.
        /// </summary>
        public string Inviter
        {
            get { return sInviter; }
            set 
            {
              // Marks dirty only on an actual change, using ordinal string comparison. The other
              // string setters follow the same rule.
              if(sInviter!=value)
               {
                _bIsDirty=true;
                sInviter = value;
               }
              
            
            }
        }

        /// <summary>
        /// Gets or sets the Name represented by this instance of DataObject.
        /// </summary>
        public string Name
        {
            get { return sName; }
            set 
            {
              if(sName!=value)
               {
                _bIsDirty=true;
                sName = value;
               }
              
            
            }
        }

        /// <summary>
        /// Gets or sets the EMail represented by this instance of DataObject.
        /// </summary>
        public string EMail
        {
            get { return sEMail; }
            set 
            {
              if(sEMail!=value)
               {
                _bIsDirty=true;
                sEMail = value;
               }
              
            
            }
        }

        /// <summary>
        /// Gets or sets the Code represented by this instance of DataObject.
        /// </summary>
        public string Code
        {
            get { return sCode; }
            set 
            {
              if(sCode!=value)
               {
                _bIsDirty=true;
                sCode = value;
               }
              
            
            }
        }

        /// <summary>
        /// Gets or sets the Message represented by this instance of DataObject.
        /// </summary>
        public string Message
        {
            get { return sMessage; }
            set 
            {
              if(sMessage!=value)
               {
                _bIsDirty=true;
                sMessage = value;
               }
              
            
            }
        }

        /// <summary>
        /// Gets the InsertDate represented by this instance of DataObject.
        /// </summary>
        public DateTime InsertDate
        {
            get { return oInsertDate; }
        }

        /// <summary>
         /// Gets or Sets the List represented by this instance of DataObject.
        /// </summary>
        public Swift.OBSARIX.ListService.Data.ListService.List List
        {
             get
             {
                // Loaded by iListId on first access and cached afterwards. A null result is
                // retried on the next access.
                if(this.oList == null)
                {
                    this.oList = Swift.OBSARIX.ListService.Data.ListService.List.ReadById(this.iListId);
                }
                return this.oList;
             }
             set 
                {
                    // && binds tighter than ||, so this is three cases. The first clears a list
                    // that has an id. The second sets a list when none is loaded, which also
                    // covers an id that was read but whose object was never loaded. The third
                    // replaces a loaded list with one it does not equal. Setting null when the id
                    // is already 0 and nothing is loaded changes nothing.
                    if(this.iListId !=0  && value == null  || oList == null && value != null || oList != null && !oList.Equals(value))
                    {                    
                        // Stores the object and its id in one step. A null value gives id 0.
                        this.iListId = ((this.oList = value) == null ? 0 : this.oList.ListId) ;
                        _bIsDirty=true;
                    }
                }
        }

        /// <summary>
         /// Gets or Sets the ClaimedPerson represented by this instance of DataObject.
        /// </summary>
        public Person ClaimedPerson
        {
             get
             {
                // Loads only while the flag says an id is present, so a cleared person is not
                // fetched.
                if(this.oClaimedPerson == null && this.bIsClaimedPersonIdNull==false)
                {
                    this.oClaimedPerson = Person.ReadById(this.iClaimedPersonId);
                }
                return this.oClaimedPerson;
             }
             set 
                {
                    // Same three cases as the List setter, but keyed on iClaimedPersonId.
                    if(this.iClaimedPersonId!=0 && value == null  || oClaimedPerson == null && value != null || oClaimedPerson != null && !oClaimedPerson.Equals(value))
                    {                    
                        this.iClaimedPersonId = ((this.oClaimedPerson = value) == null ? 0 : this.oClaimedPerson.PersonId);
                        // Clearing the person sets the flag, so UpdateEntity sends a database null
                        // instead of 0.
                        this.bIsClaimedPersonIdNull=(oClaimedPerson==null ? true :false);
                        _bIsDirty=true;
                    }
                }
        }
        
        /////////////////////////////////////////////////////////////
        
        #endregion
        
        #region Constructor(s)

        /////////////////////////////////////////////////////////////

        /// <summary>
        /// Initializes a new instance of the Invitation class.
        /// </summary>
        public Invitation() : base()
        {
         // New instances start dirty, so the first Update writes them.
         _bIsDirty=true;
        }

        /////////////////////////////////////////////////////////////

        #endregion

        #region Helper Methods

        /////////////////////////////////////////////////////////////

        protected static Invitation Instantiate(DataRow oDataRow)
        {
            Invitation oInvitation = new Invitation();
            oInvitation.Initialize(oDataRow);
            return oInvitation;
        }

        /// <summary>
        /// Initializes an instance of Invitation with the information from a
        /// DataRow instance.
        /// </summary>
        /// <param name="DataRow">
        /// DataRow object which contains the necessary information to initialized
        /// this object.
        /// </param>
        protected override void Initialize(DataRow oDataRow)
        {
            // Parse throws when the id column is null or not numeric.
            this.iInvitationId = Int32.Parse(oDataRow["SecurityInvitationId"].ToString());
            this.sInviter = (oDataRow.IsNull("SecurityInvitationInviter") == true ? null : oDataRow["SecurityInvitationInviter"].ToString());
            this.sName = (oDataRow.IsNull("SecurityInvitationName") == true ? null : oDataRow["SecurityInvitationName"].ToString());
            this.sEMail = (oDataRow.IsNull("SecurityInvitationEMail") == true ? null : oDataRow["SecurityInvitationEMail"].ToString());
            this.sCode = (oDataRow.IsNull("SecurityInvitationCode") == true ? null : oDataRow["SecurityInvitationCode"].ToString());
            // Message is read only when the result set has that column. Otherwise it stays null,
            // because IsNull on a column the table lacks throws ArgumentException.
            this.sMessage = (oDataRow.Table.Columns.Contains("SecurityInvitationMessage") == true && oDataRow.IsNull("SecurityInvitationMessage") == false ? oDataRow["SecurityInvitationMessage"].ToString() : null);
            // A failed parse leaves InsertDate at DateTime.MinValue.
            DateTime.TryParse(oDataRow["SecurityInvitationInsertDate"].ToString(), out this.oInsertDate);
            // A null or non-numeric list id leaves iListId at 0.
            Int32.TryParse(oDataRow["SecurityInvitationListId"].ToString(), out this.iListId);
            // The flag is true when the column is null or does not parse. The null check runs
            // first, so in that case TryParse never touches iClaimedPersonId.
            this.bIsClaimedPersonIdNull = (oDataRow.IsNull("SecurityInvitationClaimedPersonId") == true || Int32.TryParse(oDataRow["SecurityInvitationClaimedPersonId"].ToString(), out this.iClaimedPersonId)==false);
            // Values just read from the database count as saved.
            this._bIsDirty=false;
        }

        /// <summary>
        /// Copies the scalar fields and the null flag. iListId, iClaimedPersonId and the cached
        /// List and Person references on this instance are left as they were. Throws
        /// InvalidCastException for any other type.
        /// </summary>
        protected override void Initialize(Swift.OBSARIX.ListService.Data.Abstract.DataObject oDataObject)
        {
                // Downcast the oDataObject into its actual type.
                Invitation oInvitation = (Invitation)oDataObject;

                // Initialize all all properties based on the downcasted DataObject.
                this.iInvitationId = oInvitation.iInvitationId;
                this.sInviter = oInvitation.sInviter;
                this.sName = oInvitation.sName;
                this.sEMail = oInvitation.sEMail;
                this.sCode = oInvitation.sCode;
                this.sMessage = oInvitation.sMessage;
                this.oInsertDate = oInvitation.oInsertDate;
                this.bIsClaimedPersonIdNull = oInvitation.bIsClaimedPersonIdNull;
                this._bIsDirty=false;
 
        }

        /////////////////////////////////////////////////////////////

        #endregion

        #region Public Methods

        /////////////////////////////////////////////////////////////

        /// <summary>
        /// Provides a functionality to only update the current instance of Invitation if,
        /// the field InvitationId is not equal to the specified value.        
        /// </summary>
        /// <overloads>
        /// This method has two overloads.
        /// </overloads>

        public override void IgnoreOrUpdate()
        {
            this.IgnoreOrUpdate(false, false);
        }

        /// <summary>
        /// Provides a functionality to only update the current instance of Invitation if,
        /// the field InvitationId is not equal to the specified value.        
        /// </summary>
        public override void IgnoreOrUpdate(bool bForceUpdate, bool bDeepUpdate)
        {
            // Id 0 means the row was never stored. Nothing is created in that case.
            if(this.iInvitationId != 0)
            {
                this.Update(bForceUpdate, bDeepUpdate);
            }
        }

        /// <summary>
        /// Provides a functionality to either create a new instance of Invitation, if the
        /// field Id is equal to the specified value; Otherwise, an update of the current
        /// instance of Invitation is performed.        
        /// </summary>
        /// <overloads>
        /// This method has two overloads.
        /// </overloads>
        public override DataObject CreateOrUpdate()
        {
            return this.CreateOrUpdate(false, false);
        }

        /// <summary>
        /// Provides a functionality to either create a new instance of Invitation, if the
        /// field Id is equal to the specified value; Otherwise, an update of the current
        /// instance of Invitation is performed.        
        /// </summary>
        public override DataObject CreateOrUpdate(bool bForceUpdate, bool bDeepUpdate)
        {
            Invitation oInvitation;
            // Id 0 goes to Create, and the force and deep flags only apply on the update path.
            if(this.iInvitationId == 0)
            {
                oInvitation = (Invitation)Create();
            }
            else
            {
                Update(bForceUpdate, bDeepUpdate);
                oInvitation = this;
            }
            return oInvitation;
        }
        

        /// <summary>
        /// Creates a new Invitation and automatically sets the InvitationId 
        /// of the current instance of Invitation.        
        /// </summary>
        public override DataObject Create()
        {
            return this.CreateInvitation();
        }
        
        /// <summary>
        /// Creates a new Invitation and automatically sets the InvitationId 
        /// of the current instance of Invitation.        
        /// </summary>
        public Invitation CreateInvitation()
        {
            Invitation oInvitation;
            // Guards against re-entry while related objects are saved. A nested call returns this
            // without a second insert.
            if (this._bIsCreating == false)
            {
                this._bIsCreating = true;
                try
                {
                    // The related List is saved, deeply, before the insert so it has a ListId. The
                    // static overload throws when the list is missing or has id 0.
                    if (this.oList != null)
                    {
                        this.oList  = (Swift.OBSARIX.ListService.Data.ListService.List)this.oList.CreateOrUpdate(false, true);
                        this.iListId = this.oList.ListId;
                    }
                    // Goes through the List and ClaimedPerson getters. When no object is set,
                    // these load one by the stored id.
                    oInvitation = CreateInvitation(this.Inviter, this.Name, this.EMail, this.Code, this.Message, this.List, this.ClaimedPerson);
                    // Takes the new id, insert date and other stored values from the read-back
                    // row. Because the list id is not copied here, it was set above.
                    this.Initialize(oInvitation);
                    // The claimed person is saved only after the insert. If it had no id at insert
                    // time, @ClaimedPersonId was left out, and the UpdateEntity call below writes
                    // the id now known.
                    if (this.oClaimedPerson != null)
                    {
                        this.oClaimedPerson  = (Person)this.oClaimedPerson.CreateOrUpdate(false, true);
                        this.iClaimedPersonId = this.oClaimedPerson.PersonId;
                        this.bIsClaimedPersonIdNull=false;
                    }
                    // A second round trip after every create, so the row ends up holding the
                    // claimed person id and null flag set just above.
                    this.UpdateEntity();
                    this._bIsDirty=false;
                }
                finally
                {
                    // Clears the guard even when the insert or read-back throws.
                    this._bIsCreating = false;
                }
            }
            return this;
        }


        /// <summary>
        /// Creates an instance of Invitation, stores it into the database, and
        /// returns the newly created instance of Invitation.
        /// </summary>
        /// <overloads>
        /// This method has two overloads.
        /// </overloads>
        /// <returns>
        /// A newly created instance of Invitation with all of its
        /// corresponding fields initialized.
        /// </returns>
        public static Invitation CreateInvitation(string sInviter, string sName, string sEMail, string sCode, string sMessage, Swift.OBSARIX.ListService.Data.ListService.List oList, Person oClaimedPerson)
        {
            // Create all SQL parameters for creating the instance of this class.
            List<SqlParameter> oSqlParameters = new List<SqlParameter>();
            SqlParameter oSqlParameter;

            // Null strings are left out of the parameters rather than sent.
            if (sInviter != null && (oSqlParameter = Swift.OBSARIX.ListService.Data.Abstract.DataObject.CreateSqlParameter("@Inviter", sInviter)) != null)
            {
                oSqlParameters.Add(oSqlParameter);
            }
            if (sName != null && (oSqlParameter = Swift.OBSARIX.ListService.Data.Abstract.DataObject.CreateSqlParameter("@Name", sName)) != null)
            {
                oSqlParameters.Add(oSqlParameter);
            }
            if (sEMail != null && (oSqlParameter = Swift.OBSARIX.ListService.Data.Abstract.DataObject.CreateSqlParameter("@EMail", sEMail)) != null)
            {
                oSqlParameters.Add(oSqlParameter);
            }
            if (sCode != null && (oSqlParameter = Swift.OBSARIX.ListService.Data.Abstract.DataObject.CreateSqlParameter("@Code", sCode)) != null)
            {
                oSqlParameters.Add(oSqlParameter);
            }
            if (sMessage != null && (oSqlParameter = Swift.OBSARIX.ListService.Data.Abstract.DataObject.CreateSqlParameter("@Message", sMessage)) != null)
            {
                oSqlParameters.Add(oSqlParameter);
            }
           
            // The list is required. Its absence throws before any database call is made.
            if (oList!=null && oList.ListId != 0)
            {
                oSqlParameters.Add(Swift.OBSARIX.ListService.Data.Abstract.DataObject.CreateSqlParameter("@ListId", oList.ListId));
            }
            else
            {
                throw new Exception("Related Object [List] was expected, but was not provided.");
            }
           
            
            // Optional. It is left out when null or not yet saved.
            if (oClaimedPerson != null && oClaimedPerson.PersonId != 0)
            {
                oSqlParameters.Add(Swift.OBSARIX.ListService.Data.Abstract.DataObject.CreateSqlParameter("@ClaimedPersonId", oClaimedPerson.PersonId));
            }
            // Output parameter that receives the identity value. The 0 only sets the parameter's
            // type.
            oSqlParameter = Swift.OBSARIX.ListService.Data.Abstract.DataObject.CreateSqlParameter("@InvitationId", 0);
            oSqlParameter.Direction = ParameterDirection.Output;
            oSqlParameters.Add(oSqlParameter);

            int iInvitationId = Swift.OBSARIX.ListService.Data.Abstract.DataObject.Create("lsSecurityInvitationCreate", oSqlParameters.ToArray(), typeof(Invitation));

            // Calls the default ReadById function to read back the newly created instance.
            return Invitation.ReadById(iInvitationId);
        }


        /// <summary>
        /// Updates the current instance of Invitation in the database.        
        /// </summary>
        /// <overloads>
        /// This method has two overloads.
        /// </overloads>

        public override void Update()
        {
          Update(false, false);
        }

        /// <summary>
        /// Updates the current instance of Invitation in the database.        
        /// </summary>
        public override void Update(bool bForceUpdate, bool bDeepUpdate)
        {
            
            if (this._bIsUpdating == false && this._IsCreating == false)
            {
                this._bIsUpdating = true;
                // A deep update saves the list and claimed person first, so their ids are current
                // before this row is written. bForceUpdate is passed on to them.
                if (bDeepUpdate == true)
                {
                    if (this.oList != null)
                    {
                        this.oList  = (Swift.OBSARIX.ListService.Data.ListService.List)this.oList.CreateOrUpdate(bForceUpdate, true);
                        this.iListId = this.oList.ListId;
                    }
                    if (this.oClaimedPerson != null)
                    {
                        this.oClaimedPerson  = (Person)this.oClaimedPerson.CreateOrUpdate(bForceUpdate, true);
                        this.iClaimedPersonId = this.oClaimedPerson.PersonId;
                    }
                }
                // The own row is written only when dirty or forced.
                if (this._bIsDirty == true || bForceUpdate == true)
                {
                    this.UpdateEntity();
                    this._bIsDirty=false;
                }
                this._bIsUpdating = false;
            }
        }
        
        public override void UpdateEntity()
	 {
        // Every field is sent, nulls included. The cast to object gives both branches of the
        // conditional a common type, so a null flag sends null and otherwise the boxed id.
        this.Update("lsSecurityInvitationUpdate",  
           CreateSqlParameter("@InvitationId", iInvitationId), 
           CreateSqlParameter("@Inviter", sInviter), 
           CreateSqlParameter("@Name", sName), 
           CreateSqlParameter("@EMail", sEMail), 
           CreateSqlParameter("@Code", sCode), 
           CreateSqlParameter("@Message", sMessage), 
            CreateSqlParameter("@ListId", iListId),
           CreateSqlParameter("@ClaimedPersonId", (this.bIsClaimedPersonIdNull==true ? null :(object)iClaimedPersonId))
           );
	 }


        /// <summary>
        /// Deletes the current instance of Invitation from the database.        
        /// </summary>
        public override void Delete()
        {
            // Deletes only this row. Nothing related is deleted here.
            if (this._bIsDeleting == false)
            {
                this._bIsDeleting = true;
                this.Delete("lsSecurityInvitationDelete",
                    CreateSqlParameter("@InvitationId", iInvitationId)
                );
                this._bIsDeleting = false;
            }
        }

        /////////////////////////////////////////////////////////////

        #endregion

        #region Static helpers

        /////////////////////////////////////////////////////////////
        /// <summary>
        /// Returns an instance of Invitation by its Id.
        /// </summary>
        /// <returns>
        /// An instance of the type Invitation with all of its corresponding
        /// properties initialized.
        /// </returns>
        public static Invitation ReadById(
            int iInvitationId
            )
        {
            // The order field is fixed at 0 for a single-row read.
            return Swift.OBSARIX.ListService.Data.Abstract.DataObject.ReadObject<Invitation>("lsSecurityInvitationGetByInvitationId",
                new SqlParameter[] {
                CreateSqlParameter("@InvitationId", iInvitationId), 
                CreateSqlParameter("@OrderFieldId", 0), 
                },
                        Invitation.Instantiate);
        }

        /// <summary>
        /// Returns an instance of Invitation by its Id.
        /// </summary>
        /// <returns>
        /// An instance of type Invitation with all of its corresponding properties initialized.
        /// </returns>
        public override DataObject ReadDataObjectById(int iDataObjectId)
        {
            return Invitation.ReadById(iDataObjectId);
        }

        /// <summary>
        /// Function which returns all instances of the type Invitation.
        /// </summary>
        /// <overloads>
        /// This method has two overloads.
        /// </overloads>
        /// <returns>
        /// A collection of Invitation
        /// where each element has all of its corresponding
        /// properties initialized.
        /// </returns>
        public static Invitation[] ReadAll()
        {
            return ReadAll(0);
        }

        /// <summary>
        /// Function which returns all instances of the type Invitation.
        /// </summary>
        /// <returns>
        /// A collection of Invitation
        /// where each element has all of its corresponding
        /// properties initialized.
        /// </returns>
        public static Invitation[] ReadAll(int iFieldId)
        {
            // iFieldId is passed through as @OrderFieldId. ReadAll() uses 0.
            return Swift.OBSARIX.ListService.Data.Abstract.DataObject.ReadObjects<Invitation>("lsSecurityInvitationGet",
                new SqlParameter[] {
                CreateSqlParameter("@OrderFieldId", iFieldId), 
                },

         Invitation.Instantiate);
        }
        

        /// <summary>
        /// Function which returns all instances of Invitation, based on parameter
        /// ListId sorted by a particular field Id.
        /// </summary>
        /// <overloads>
        /// This method has two overloads.
        /// </overloads>
        /// <returns>
        /// A collection of Invitation
        /// where each element has all of its corresponding
        /// properties initialized.
        /// </returns>
        public static Invitation[] ReadByListIdAndClaimedPersonId(int iListId, int iClaimedPersonId)
        {
            return ReadByListIdAndClaimedPersonId(iListId, 
                iClaimedPersonId, 
                0);
        }

        /// <summary>
        /// Function which returns all instances of Invitation, based on parameter
        /// ListId sorted by a particular field Id.
        /// </summary>
        /// <returns>
        /// A collection of Invitation
        /// where each element has all of its corresponding
        /// properties initialized.
        /// </returns>
        public static Invitation[] ReadByListIdAndClaimedPersonId(int iListId, int iClaimedPersonId, int iFieldId)
        {
            // Both ids are sent as given. A ClaimedPersonId of 0 is sent as 0, not as null.
            return Swift.OBSARIX.ListService.Data.Abstract.DataObject.ReadObjects<Invitation>("lsSecurityInvitationGetByListIdAndClaimedPersonId",
                new SqlParameter[] {
                CreateSqlParameter("@ListId", iListId), 
                CreateSqlParameter("@ClaimedPersonId", iClaimedPersonId), 
                CreateSqlParameter("@OrderFieldId", iFieldId), 
                },
         Invitation.Instantiate);
        }
        

        /// <summary>
        /// Function which returns all instances of Invitation, based on parameter
        /// ListId sorted by a particular field Id.
        /// </summary>
        /// <overloads>
        /// This method has two overloads.
        /// </overloads>
        /// <returns>
        /// A collection of Invitation
        /// where each element has all of its corresponding
        /// properties initialized.
        /// </returns>
        public static Invitation[] ReadByListId(int iListId)
        {
            return ReadByListId(iListId, 
                0);
        }

        /// <summary>
        /// Function which returns all instances of Invitation, based on parameter
        /// ListId sorted by a particular field Id.
        /// </summary>
        /// <returns>
        /// A collection of Invitation
        /// where each element has all of its corresponding
        /// properties initialized.
        /// </returns>
        public static Invitation[] ReadByListId(int iListId, int iFieldId)
        {
            return Swift.OBSARIX.ListService.Data.Abstract.DataObject.ReadObjects<Invitation>("lsSecurityInvitationGetByListId",
                new SqlParameter[] {
                CreateSqlParameter("@ListId", iListId), 
                CreateSqlParameter("@OrderFieldId", iFieldId), 
                },
         Invitation.Instantiate);
        }
        

        /// <summary>
        /// Function which returns all instances of Invitation, based on parameters
        /// ListId and EMailField sorted by a particular field Id.
        /// </summary>
        /// <overloads>
        /// This method has two overloads.
        /// </overloads>
        /// <returns>
        /// A collection of Invitation
        /// where each element has all of its corresponding
        /// properties initialized.
        /// </returns>
        public static Invitation[] ReadByListIdAndEMailField(int iListId, string sEMailValue)
        {
            return ReadByListIdAndEMailField(iListId, 
                sEMailValue, 
                0);
        }

        /// <summary>
        /// Function which returns all instances of Invitation, based on parameters
        /// ListId and EMailField sorted by a particular field Id.
        /// </summary>
        /// <returns>
        /// A collection of Invitation
        /// where each element has all of its corresponding
        /// properties initialized.
        /// </returns>
        public static Invitation[] ReadByListIdAndEMailField(int iListId, string sEMailValue, int iFieldId)
        {
            return Swift.OBSARIX.ListService.Data.Abstract.DataObject.ReadObjects<Invitation>("lsSecurityInvitationGetByListIdAndEMail",
                new SqlParameter[] {
                CreateSqlParameter("@ListId", iListId), 
                CreateSqlParameter("@EMailValue", sEMailValue), 
                CreateSqlParameter("@OrderFieldId", iFieldId), 
                },
         Invitation.Instantiate);
        }
        

        /// <summary>
        /// Function which returns all instances of Invitation, based on parameters
        /// ListId and CodeField sorted by a particular field Id.
        /// </summary>
        /// <overloads>
        /// This method has two overloads.
        /// </overloads>
        /// <returns>
        /// A collection of Invitation
        /// where each element has all of its corresponding
        /// properties initialized.
        /// </returns>
        public static Invitation[] ReadByListIdAndCodeField(int iListId, string sCodeValue)
        {
            return ReadByListIdAndCodeField(iListId, 
                sCodeValue, 
                0);
        }

        /// <summary>
        /// Function which returns all instances of Invitation, based on parameters
        /// ListId and CodeField sorted by a particular field Id.
        /// </summary>
        /// <returns>
        /// A collection of Invitation
        /// where each element has all of its corresponding
        /// properties initialized.
        /// </returns>
        public static Invitation[] ReadByListIdAndCodeField(int iListId, string sCodeValue, int iFieldId)
        {
            return Swift.OBSARIX.ListService.Data.Abstract.DataObject.ReadObjects<Invitation>("lsSecurityInvitationGetByListIdAndCode",
                new SqlParameter[] {
                CreateSqlParameter("@ListId", iListId), 
                CreateSqlParameter("@CodeValue", sCodeValue), 
                CreateSqlParameter("@OrderFieldId", iFieldId), 
                },
         Invitation.Instantiate);
        }
        

        /// <summary>
        /// Function which returns all instances of Invitation, based on parameter
        /// ClaimedPersonId sorted by a particular field Id.
        /// </summary>
        /// <overloads>
        /// This method has two overloads.
        /// </overloads>
        /// <returns>
        /// A collection of Invitation
        /// where each element has all of its corresponding
        /// properties initialized.
        /// </returns>
        public static Invitation[] ReadByClaimedPersonId(int iPersonId)
        {
            return ReadByClaimedPersonId(iPersonId, 
                0);
        }

        /// <summary>
        /// Function which returns all instances of Invitation, based on parameter
        /// ClaimedPersonId sorted by a particular field Id.
        /// </summary>
        /// <returns>
        /// A collection of Invitation
        /// where each element has all of its corresponding
        /// properties initialized.
        /// </returns>
        public static Invitation[] ReadByClaimedPersonId(int iPersonId, int iFieldId)
        {
            // The person id is passed as @ClaimedPersonId.
            return Swift.OBSARIX.ListService.Data.Abstract.DataObject.ReadObjects<Invitation>("lsSecurityInvitationGetByClaimedPersonId",
                new SqlParameter[] {
                CreateSqlParameter("@ClaimedPersonId", iPersonId), 
                CreateSqlParameter("@OrderFieldId", iFieldId), 
                },
         Invitation.Instantiate);
        }
        

        /// <summary>
        /// Function which returns all instances of Invitation, based on parameters
        /// ClaimedPersonId and EMailField sorted by a particular field Id.
        /// </summary>
        /// <overloads>
        /// This method has two overloads.
        /// </overloads>
        /// <returns>
        /// A collection of Invitation
        /// where each element has all of its corresponding
        /// properties initialized.
        /// </returns>
        public static Invitation[] ReadByClaimedPersonIdAndEMailField(int iPersonId, string sEMailValue)
        {
            return ReadByClaimedPersonIdAndEMailField(iPersonId, 
                sEMailValue, 
                0);
        }

        /// <summary>
        /// Function which returns all instances of Invitation, based on parameters
        /// ClaimedPersonId and EMailField sorted by a particular field Id.
        /// </summary>
        /// <returns>
        /// A collection of Invitation
        /// where each element has all of its corresponding
        /// properties initialized.
        /// </returns>
        public static Invitation[] ReadByClaimedPersonIdAndEMailField(int iPersonId, string sEMailValue, int iFieldId)
        {
            return Swift.OBSARIX.ListService.Data.Abstract.DataObject.ReadObjects<Invitation>("lsSecurityInvitationGetByClaimedPersonIdAndEMail",
                new SqlParameter[] {
                CreateSqlParameter("@ClaimedPersonId", iPersonId), 
                CreateSqlParameter("@EMailValue", sEMailValue), 
                CreateSqlParameter("@OrderFieldId", iFieldId), 
                },
         Invitation.Instantiate);
        }
        

        /// <summary>
        /// Function which returns all instances of Invitation, based on parameters
        /// ClaimedPersonId and CodeField sorted by a particular field Id.
        /// </summary>
        /// <overloads>
        /// This method has two overloads.
        /// </overloads>
        /// <returns>
        /// A collection of Invitation
        /// where each element has all of its corresponding
        /// properties initialized.
        /// </returns>
        public static Invitation[] ReadByClaimedPersonIdAndCodeField(int iPersonId, string sCodeValue)
        {
            return ReadByClaimedPersonIdAndCodeField(iPersonId, 
                sCodeValue, 
                0);
        }

        /// <summary>
        /// Function which returns all instances of Invitation, based on parameters
        /// ClaimedPersonId and CodeField sorted by a particular field Id.
        /// </summary>
        /// <returns>
        /// A collection of Invitation
        /// where each element has all of its corresponding
        /// properties initialized.
        /// </returns>
        public static Invitation[] ReadByClaimedPersonIdAndCodeField(int iPersonId, string sCodeValue, int iFieldId)
        {
            return Swift.OBSARIX.ListService.Data.Abstract.DataObject.ReadObjects<Invitation>("lsSecurityInvitationGetByClaimedPersonIdAndCode",
                new SqlParameter[] {
                CreateSqlParameter("@ClaimedPersonId", iPersonId), 
                CreateSqlParameter("@CodeValue", sCodeValue), 
                CreateSqlParameter("@OrderFieldId", iFieldId), 
                },
         Invitation.Instantiate);
        }
        

        /// <summary>
        /// Function which returns all instances of Invitation, based on parameter
        /// EMailField sorted by a particular field Id.
        /// </summary>
        /// <overloads>
        /// This method has two overloads.
        /// </overloads>
        /// <returns>
        /// A collection of Invitation
        /// where each element has all of its corresponding
        /// properties initialized.
        /// </returns>
        public static Invitation[] ReadByEMailField(string sEMailValue)
        {
            return ReadByEMailField(sEMailValue, 
                0);
        }

        /// <summary>
        /// Function which returns all instances of Invitation, based on parameter
        /// EMailField sorted by a particular field Id.
        /// </summary>
        /// <returns>
        /// A collection of Invitation
        /// where each element has all of its corresponding
        /// properties initialized.
        /// </returns>
        public static Invitation[] ReadByEMailField(string sEMailValue, int iFieldId)
        {
            return Swift.OBSARIX.ListService.Data.Abstract.DataObject.ReadObjects<Invitation>("lsSecurityInvitationGetByEMailField",
                new SqlParameter[] {
                CreateSqlParameter("@EMailValue", sEMailValue), 
                CreateSqlParameter("@OrderFieldId", iFieldId), 
                },
         Invitation.Instantiate);
        }
        

        /// <summary>
        /// Function which returns all instances of Invitation, based on parameter
        /// CodeField sorted by a particular field Id.
        /// </summary>
        /// <overloads>
        /// This method has two overloads.
        /// </overloads>
        /// <returns>
        /// A collection of Invitation
        /// where each element has all of its corresponding
        /// properties initialized.
        /// </returns>
        public static Invitation[] ReadByCodeField(string sCodeValue)
        {
            return ReadByCodeField(sCodeValue, 
                0);
        }

        /// <summary>
        /// Function which returns all instances of Invitation, based on parameter
        /// CodeField sorted by a particular field Id.
        /// </summary>
        /// <returns>
        /// A collection of Invitation
        /// where each element has all of its corresponding
        /// properties initialized.
        /// </returns>
        public static Invitation[] ReadByCodeField(string sCodeValue, int iFieldId)
        {
            return Swift.OBSARIX.ListService.Data.Abstract.DataObject.ReadObjects<Invitation>("lsSecurityInvitationGetByCodeField",
                new SqlParameter[] {
                CreateSqlParameter("@CodeValue", sCodeValue), 
                CreateSqlParameter("@OrderFieldId", iFieldId), 
                },
         Invitation.Instantiate);
        }
        
        /// <summary>
        /// Provides an equality mechanism between different instances of
        /// Invitation.
        /// </summary>
        /// <param name="oOtherInvitation">
        /// The instance to compare against the current instance of Invitation.
        /// </param>
        /// <returns>
        /// Returns true if both instances are equal; Otherwise, returns false.
        /// </returns>
        public bool Equals(Invitation oOtherInvitation)
        {
            // Equality rests on GetHashCode, so two saved instances are equal when their
            // InvitationId values match.
            if (oOtherInvitation != null
                && this.GetHashCode() == oOtherInvitation.GetHashCode())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Provides an equality mechanism between different instances of
        /// Invitation.
        /// </summary>
        /// <param name="oOtherInvitation">
        /// The instance to compare against the current instance of Invitation.
        /// </param>
        /// <returns>
        /// Returns true if both instances are equal; Otherwise, returns false.
        /// </returns>
        public override bool Equals(object oObject)
        {
            if (oObject is Invitation)
            {
                return this.Equals((Invitation)oObject);
            }

            return false;
        }

        /// <summary>
        /// Overrides the default GetHashCode function providing uniqueness based
        /// on the field InvitationId.
        /// </summary>
        /// <returns>
        /// Returns the unique Hash Code for the current instance of Invitation.
        /// </returns>
        public override int GetHashCode()
        {
            // An unsaved instance, with id 0, uses the base hash and so does not match others by
            // id.
            if (this.InvitationId == 0)
            {
                return base.GetHashCode();
            }

            return this.InvitationId.GetHashCode();
        }


        #endregion


    }

    #endregion

}

#endregion
