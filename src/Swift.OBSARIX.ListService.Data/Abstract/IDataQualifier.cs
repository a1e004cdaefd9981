/*
 * Declares a contract that takes one DataObject-derived object, or an array of them, with a stored
 * procedure name and SQL parameters, and returns the same type.
 */
#region Swift


#endregion

#region Framework

using System.Data.SqlClient;

#endregion

#region NameSpace

namespace Swift.OBSARIX.ListService.Data.Abstract
{
    #region Interface: IDataQualifier

    public interface IDataQualifier
    {
        T QualifyObject<T>(T oQualificationDataObject, string sProcedureName, SqlParameter[] oSqlParameters) where T : DataObject;

        /// <summary>
        /// Array form of QualifyObject: it takes and returns T[].
        /// </summary>
        T[] QualifyObjects<T>(T[] oQualificationDataObjects, string sProcedureName, SqlParameter[] oSqlParameters) where T : DataObject;
    }
    #endregion
}
#endregion
