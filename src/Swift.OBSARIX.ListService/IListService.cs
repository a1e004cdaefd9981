/*
 * Defines the WCF operations a client uses to keep per-user lists of performances, share them by
 * invitation, comment on them and manage a cart. A client first calls CreateSessionUser to get a
 * user id, then passes it as UserId to the calls that take one. Lists are then addressed by
 * ListId. Operations with nothing to return report only through ServiceResponse's code and detail.
 * ServiceResponse<T> adds one item, and ListResponse<T> adds a list of items.
 */
using System.ServiceModel;
using Swift.OBSARIX.ListService.DataContracts;
using Swift.OBSARIX.ListService.Shared;

namespace Swift.OBSARIX.ListService
{
    [ServiceContract()]
    public interface IListService
    {
        #region Session

        [OperationContract()]
        ServiceResponse<SessionInfo> CreateSessionUser();
 
        #endregion

        #region Lists

        [OperationContract()]
        ListResponse<ListInfo> GetSharedLists(string UserId);

        [OperationContract()]
        ListResponse<ListInfo> GetOwnedLists(string UserId);


        /// <summary>
        /// This call names the list by ListName, not ListId, and returns a ListInfo, so the caller
        /// gets back the list's id.
        /// </summary>
        [OperationContract()]
        ServiceResponse<ListInfo> AddToList(string UserId, string ListName, string PerformanceId);

        [OperationContract()]
        ServiceResponse RemoveFromList(string UserId, string ListId, string PerformanceId);


        [OperationContract()]
        ListResponse<Performance> GetPerformances(string UserId, string ListId);

        #endregion

        #region Sharing
        [OperationContract()]
        ListResponse<Invitation> ShareList(string UserId, string Inviter, string Name, string ListId, string[] EmailAddresses, string Message);

        [OperationContract()]
        ServiceResponse UnshareList(string UserId, string ListId, string InvitationCode);

        [OperationContract()]
        ListResponse<Invitation> GetShares(string UserId, string ListId);

        /// <summary>
        /// InvitationCode is the value found on the Invitation items that ShareList and GetShares
        /// return.
        /// </summary>
        [OperationContract()]
        ServiceResponse<ListInfo> AttachList(string UserId, string EmailAddress, string InvitationCode);

        #endregion

        #region Comments

        [OperationContract()]
        ServiceResponse AddComment(string UserId, string ListId, string NickName, string Comment);

        [OperationContract()]
        ListResponse<Comment> GetComments(string UserId, string ListId);

        #endregion

        #region Cart

        [OperationContract()]
        ServiceResponse AddToCart(string UserId, string PerformanceId);

        [OperationContract()]
        ListResponse<Performance> GetCartPerformances(string UserId);

        [OperationContract()]
        ServiceResponse RemoveFromCart(string UserId, string PerformanceId);

        [OperationContract()]
        ServiceResponse EmptyCart(string UserId);

        #endregion

        #region Session Maintenance

        /// <summary>
        /// This is the only operation without a UserId parameter. It names two user ids instead.
        /// </summary>
        [OperationContract()]
        ServiceResponse MergeUser(string OldUserId, string MergeUserId);

        #endregion
    }
}
