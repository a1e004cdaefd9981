/*
 * Declares a generic contract for loading a single object of type T from its integer id.
 */
#region Imports


#endregion

#region Framework

using System.Data.SqlClient;

#endregion

#region Namespace
namespace Swift.OBSARIX.ListService.Data.Abstract
{
    #region Interface: IDataObject

    public interface IDataObject<T>
    {
        T ReadDataObjectById(int iDataObjectId);
    }
    #endregion
}
#endregion
