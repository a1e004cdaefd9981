/*
 * Exposes a WCF list service that keeps per-user lists of performances, a per-user cart,
 * invitations that share a list by email, comments on lists, and a merge of one user into another.
 * Every public operation follows one shape: it builds a response object, resolves the caller
 * through Utility.GetPerson, resolves a list through Utility.GetList, GetNamedList or GetCart, and
 * then reads or changes data entities. No exception leaves an operation; each catch sets the ERROR
 * status and logs. The string constants at the bottom are what callers see in ResponseCode. Shared
 * lists are addressed by invitation code, so the ListId that AttachList and GetSharedLists return
 * is an invitation's Code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Swift.OBSARIX.ListService.Shared;
using Swift.OBSARIX.ListService.DataContracts;
using System.ServiceModel;
using syData = Swift.OBSARIX.ListService.Data;
using log4net;
using System.Reflection;

namespace Swift.OBSARIX.ListService.Implementation
{
		/// <summary>
		/// One instance serves every call, and calls may run on it concurrently. That is workable
		/// here because the class holds only static readonly fields and keeps all per-call state in
		/// locals.
		/// </summary>
		[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
		public class ListService : IListService

		{
        /// <summary>
        /// The logger is resolved once per type through reflection on the declaring type, and every
        /// concurrent call shares it.
        /// </summary>
        static readonly ILog oLog = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #region public service operations
        /// <summary>
        /// Returns the Code of the person that Utility.CreateSession produces as the new UserId,
        /// which later operations pass back in to identify the caller.
        /// </summary>
        public ServiceResponse<SessionInfo> CreateSessionUser()
        {
            // The response is created outside the try, so the catch can always set ERROR on it and
            // return it.
            ServiceResponse<SessionInfo> oResponse = new ServiceResponse<SessionInfo>();

            try
            { 
            
                syData.Security.Person oPerson = Utility.CreateSession();

                oResponse.Item = new SessionInfo() { UserId = oPerson.Code };
                oResponse.ResponseCode = STATUS_SUCCESS;
            }
            catch (Exception oException)
            {
                oResponse.ResponseCode = STATUS_ERROR;
                oLog.Error("Error creating session user.", oException);
            }

            return oResponse;
        }

        /// <summary>
        /// Lists shared with the user come from the invitations that person has claimed. Each
        /// invitation's Code becomes the ListId and its Name becomes the list name.
        /// </summary>
        public ListResponse<ListInfo> GetSharedLists(string UserId)
        {
            ListResponse<ListInfo> oResponse = new ListResponse<ListInfo>();
            syData.Security.Person oPerson;

            try
            {
                oPerson = Utility.GetPerson(UserId);

                // An unknown UserId is not an error here: the result is SUCCESS with Items left at
                // the response's default.
                if (oPerson != null)
                {
                    oResponse.Items = oPerson.ClaimedInvitations.Select(oInvitation => new ListInfo() { ListId = oInvitation.Code, Name = oInvitation.Name }).ToList();
                }

                oResponse.ResponseCode = STATUS_SUCCESS;
            }
            catch (Exception oException)
            {
                oResponse.ResponseCode = STATUS_ERROR;
                oLog.Error(string.Format("Error getting shared lists for UserId [{0}].", UserId), oException);
            }

            return oResponse;
        }

        /// <summary>
        /// Returns only the lists the user owns, reading them with false passed to the IsCart read.
        /// An unknown UserId gives SUCCESS with no Items set.
        /// </summary>
        public ListResponse<ListInfo> GetOwnedLists(string UserId)
        {
            ListResponse<ListInfo> oResponse = new ListResponse<ListInfo>();
            syData.Security.Person oPerson;

            try
            {
                oPerson = Utility.GetPerson(UserId);

                if (oPerson != null)
                {
                    oResponse.Items = oPerson.ReadOwnerListsByIsCartField(false).Select(oList => new ListInfo() { ListId = oList.Code, Name = oList.Name }).ToList();
                }

                oResponse.ResponseCode = STATUS_SUCCESS;
            }
            catch (Exception oException)
            {
                oResponse.ResponseCode = STATUS_ERROR;
                oLog.Error(string.Format("Error getting owned lists for UserId [{0}].", UserId), oException);
            }

            return oResponse;
        }

        /// <summary>
        /// Finds or adds the named list for the user and puts the performance on it. The true
        /// arguments passed to GetPerson, GetNamedList and GetPerformance are the only difference
        /// from the read-only lookups elsewhere.
        /// </summary>
        public ServiceResponse<ListInfo> AddToList(string UserId, string ListName, string PerformanceId)
        {
            ServiceResponse<ListInfo> oResponse = new ServiceResponse<ListInfo>();

            try
            {
                syData.Security.Person oPerson = Utility.GetPerson(UserId, true);
                
                syData.ListService.List oList = Utility.GetNamedList(oPerson, ListName, true);

                // Both null checks throw instead of returning a status code. The catch below then
                // maps them to ERROR and logs the list name and user.
                if (oList == null)
                {
                    throw new NullReferenceException(string.Format("A list with name [{0}] could not be found or created for userid [{1}].", ListName, UserId));
                }

                syData.ListService.Performance oPerformance = Utility.GetPerformance(PerformanceId, true);
                
                if (oPerformance == null)
                {
                    throw new NullReferenceException(string.Format("A performance with code [{0}] could not be found or created.", PerformanceId));
                }

                // Item is filled before AddPerformance runs. If AddPerformance throws, the caller
                // gets ERROR and Item is already set.
                oResponse.Item = new ListInfo() { ListId = oList.Code, Name = oList.Name };

                Utility.AddPerformance(oList, oPerformance);

                oResponse.ResponseCode = STATUS_SUCCESS;
            }
            catch (Exception oException)
            {
                oResponse.ResponseCode = STATUS_ERROR;
                oLog.Error(string.Format("Error adding to list [{0}] for UserId [{1}].", ListName, UserId), oException);
            }

            return oResponse;
        }

        /// <summary>
        /// Removes a performance from a list the user owns, found by ListId. A missing list or an
        /// unknown performance code still returns SUCCESS, because nothing is removed and no
        /// exception is raised.
        /// </summary>
        public ServiceResponse RemoveFromList(string UserId, string ListId, string PerformanceId)
        {
            ServiceResponse oResponse = new ServiceResponse();

            try
            {
                syData.Security.Person oPerson = Utility.GetPerson(UserId);

                syData.ListService.List oList = Utility.GetList(oPerson, ListId, false);

                if (oList != null)
                {
                    // The performance is read directly by its code, with no Utility call, so an
                    // unknown code yields null and the method stops here.
                    syData.ListService.Performance oPerformance = syData.ListService.Performance.ReadByCodeField(PerformanceId).FirstOrDefault();

                    if (oPerformance != null)
                    {
                        // Every link row for this list and performance pair is deleted. If the
                        // same performance was linked twice, both rows are removed.
                        foreach (syData.ListService.ListPerformance oListPerformance in syData.ListService.ListPerformance.ReadByListIdAndPerformanceId(oList.ListId, oPerformance.PerformanceId))
                        {
                            oListPerformance.Delete();
                        }
                    }
                }

                oResponse.ResponseCode = STATUS_SUCCESS;
            }
            catch (Exception oException)
            {
                oResponse.ResponseCode = STATUS_ERROR;
                oLog.Error(string.Format("Error removing performance [{0}] from user [{1}]'s list: [{2}].", PerformanceId, UserId, ListId), oException);
            }

            return oResponse;
        }

        /// <summary>
        /// Lists each performance on the list with the date its link row was inserted. The list is
        /// looked up with true, unlike the false used by the sharing methods.
        /// </summary>
        public ListResponse<Performance> GetPerformances(string UserId, string ListId)
        {
            ListResponse<Performance> oResponse = new ListResponse<Performance>();
            syData.Security.Person oPerson;
            syData.ListService.List oList;

            try
            {
                oPerson = Utility.GetPerson(UserId);
				oList = Utility.GetList(Utility.GetPerson(UserId), ListId, true);

                if (oList != null)
                {
                    // PerformanceId in the result is the performance's external Code, not its
                    // internal key.
                    oResponse.Items = oList.ListPerformances.Select(oListPerformance => new Performance() { AddDate= oListPerformance.InsertDate, PerformanceId = oListPerformance.Performance.Code }).ToList();
                }

                oResponse.ResponseCode = STATUS_SUCCESS;
            }
            catch (Exception oException)
            {
                oResponse.ResponseCode = STATUS_ERROR;
                oLog.Error(string.Format("Error retrieving performances from user [{0}]'s list: [{1}].", UserId, ListId), oException);
            }

            return oResponse;
        }

        /// <summary>
        /// Creates one invitation for each email address given and returns one Invitation record
        /// for each. UNKNOWN user or list return INVALID_USER_ID or INVALID_LIST and create
        /// nothing.
        /// </summary>
        public ListResponse<Invitation> ShareList(string UserId, string Inviter, string Name, string ListId, string[] EmailAddresses, string Message)
        {
            ListResponse<Invitation> oResponse = new ListResponse<Invitation>();

            try
            {
                syData.Security.Person oPerson = Utility.GetPerson(UserId);

                if (oPerson != null)
                {
                    syData.ListService.List oList = Utility.GetList(oPerson, ListId, false);

                    if (oList != null)
                    {
                        // SUCCESS is set before the loop. If a CreateInvitation call throws
                        // partway, the catch replaces it with ERROR, and Items already holds the
                        // invitations created so far. A null EmailAddresses array throws in the
                        // foreach and ends as ERROR. An empty array gives SUCCESS with an empty
                        // list.
                        oResponse.ResponseCode = STATUS_SUCCESS;

                        oResponse.Items = new List<Invitation>();

                        syData.Security.Invitation oInvitation;

                        foreach (string sEmailAddress in EmailAddresses)
                        {
                            // Each invitation gets a fresh GUID string as its Code. That code is
                            // what UnshareList, AttachList and GetSharedLists later use to find
                            // it. When Name is null or empty, the list's own name is used, so
                            // three addresses with no Name give three invitations all named after
                            // the list.
                            oInvitation = new syData.Security.Invitation()
                            {
                                Inviter = Inviter,
                                Name = string.IsNullOrEmpty(Name) ? oList.Name : Name,
                                EMail = sEmailAddress,
                                List = oList,
                                Message = Message,
                                Code = Guid.NewGuid().ToString(),
                            }.CreateInvitation();

                            oResponse.Items.Add(new Invitation { InvitationCode = oInvitation.Code, Name = oInvitation.Name, Message = oInvitation.Message, Email = oInvitation.EMail });
                        }
                    }
                    else
                    {
                        oResponse.ResponseCode = STATUS_INVALID_LIST;
                    }

                }
                else
                {
                    oResponse.ResponseCode = STATUS_INVALID_USER_ID;
                }
            }
            catch (Exception oException)
            {
                oResponse.ResponseCode = STATUS_ERROR;
                oLog.Error(string.Format("Error sharing list [{0}] from user [{1}].", ListId, UserId), oException);
            }

            return oResponse;
        }

        /// <summary>
        /// Deletes one invitation, but only when it belongs to the given list owned by the given
        /// user. Each missing level returns its own status: INVALID_USER_ID, then INVALID_LIST,
        /// then INVALID_INVITATION.
        /// </summary>
        public ServiceResponse UnshareList(string UserId, string ListId, string InvitationCode)
        {
            ServiceResponse oResponse = new ServiceResponse();

            try
            {
                syData.Security.Person oPerson = Utility.GetPerson(UserId);

                if (oPerson != null)
                {
                    syData.ListService.List oList = Utility.GetList(oPerson, ListId, false);

                    if (oList != null)
                    {
                        // The code is looked up through the list's own invitations, so a valid
                        // code belonging to another list gives INVALID_INVITATION.
                        syData.Security.Invitation oInvitation = oList.ReadInvitationsByCodeField(InvitationCode).FirstOrDefault();

                        if (oInvitation != null)
                        {
                            oInvitation.Delete();
                            oResponse.ResponseCode = STATUS_SUCCESS;
                        }
                        else
                        {
                            oResponse.ResponseCode = STATUS_INVALID_INVITATION;
                        }

                    }
                    else
                    {
                        oResponse.ResponseCode = STATUS_INVALID_LIST;
                    }
                }
                else
                {
                    oResponse.ResponseCode = STATUS_INVALID_USER_ID;
                }
            }
            catch (Exception oException)
            {
                oResponse.ResponseCode = STATUS_ERROR;
                oLog.Error(string.Format("Error unsharing list [{0}] from user [{1}] with invitation code [{2}].", ListId, UserId, InvitationCode), oException);
            }

            return oResponse;
        }

        /// <summary>
        /// Returns the email and invitation code of each invitation on an owned list. Name and
        /// Message are not copied into these records, unlike in ShareList's result.
        /// </summary>
        public ListResponse<Invitation> GetShares(string UserId, string ListId)
        {
            ListResponse<Invitation> oResponse = new ListResponse<Invitation>();
            syData.Security.Person oPerson;
            syData.ListService.List oList;

            try
            {
                // The assignments inside the conditions both bind and test each lookup. The
                // nesting order means a bad user is reported before a bad list.
                if ((oPerson = Utility.GetPerson(UserId)) != null)
                {
                    if ((oList = Utility.GetList(oPerson, ListId, false)) != null)
                    {
                        oResponse.Items = oList.Invitations.Select(oInvitation => new Invitation { Email = oInvitation.EMail, InvitationCode = oInvitation.Code }).ToList();
                        oResponse.ResponseCode = STATUS_SUCCESS;
                    }
                    else
                    {
                        oResponse.ResponseCode = STATUS_INVALID_LIST;
                    }
                }
                else
                {
                    oResponse.ResponseCode = STATUS_INVALID_USER_ID;
                }
            }
            catch (Exception oException)
            {
                oResponse.ResponseCode = STATUS_ERROR;
                oLog.Error(string.Format("Error retrieving shares from user [{0}]'s list: [{1}].", UserId, ListId), oException);
            }

            return oResponse;
        }

        /// <summary>
        /// Claims an invitation for a user. The invitation is found across all lists by code alone,
        /// and the caller must prove they hold it by giving the same email address.
        /// </summary>
        public ServiceResponse<ListInfo> AttachList(string UserId, string EmailAddress, string InvitationCode)
        {
            ServiceResponse<ListInfo> oResponse = new ServiceResponse<ListInfo>();

            try
            {
                syData.Security.Invitation oInvitation = syData.Security.Invitation.ReadByCodeField(InvitationCode).FirstOrDefault();

                if (oInvitation != null)
                {
                    if ((EmailAddress ?? string.Empty).Trim().ToLower().Equals(oInvitation.EMail.Trim().ToLower()))
                    {
                        // ListId is set to the invitation's Code rather than the list's Code,
                        // which matches how GetSharedLists identifies shared lists. SUCCESS is set
                        // before the person is resolved, so a null person still returns SUCCESS
                        // with nothing claimed.
                        oResponse.Item = new ListInfo { Name = oInvitation.List.Name, ListId = oInvitation.Code };
                        oResponse.ResponseCode = STATUS_SUCCESS;

                        syData.Security.Person oPerson = Utility.GetPerson(UserId, true);

                        if (oPerson != null)
                        {
                            // Update runs only when the claimant is empty or is a different
                            // person. Repeating the same claim therefore writes nothing, and a new
                            // UserId takes the claim over from the previous claimant.
                            if ((oInvitation.ClaimedPerson == null) || (!oInvitation.ClaimedPerson.Equals(oPerson)))
                            {
                                oInvitation.ClaimedPerson = oPerson;
                                oInvitation.Update();
                            }
                        }
                    }
                    else
                    {
                        oResponse.ResponseCode = STATUS_INVALID_EMAIL;
                    }
                }
                else
                {
                    oResponse.ResponseCode = STATUS_INVALID_INVITATION_CODE;
                }
            }
            catch (Exception oException)
            {
                oResponse.ResponseCode = STATUS_ERROR;
                oLog.Error(string.Format("Error attaching list with invitation [{0}] user [{1}] with email [{2}].", InvitationCode, UserId, EmailAddress), oException);
            }

            return oResponse;
        }

        /// <summary>
        /// Adds a comment under a nickname. The nickname is required after trimming, while the
        /// comment text is stored without any check.
        /// </summary>
        public ServiceResponse AddComment(string UserId, string ListId, string NickName, string Comment)
        {
            ServiceResponse oResponse = new ServiceResponse();

            try
            {
                NickName = (NickName ?? string.Empty).Trim();
                // A nickname of only spaces trims to length 0 and returns INVALID_NICKNAME before
                // any person or list lookup.
                if (NickName.Length > 0)
                {
                    syData.Security.Person oCommenter = Utility.GetPerson(UserId, true);
                    // The list is looked up through the commenter with true. A null result is
                    // reported as INVALID_COMMENTER, not INVALID_LIST.
                    syData.ListService.List oList = Utility.GetList(oCommenter, ListId, true);

                    if (oList != null)
                    {
                        new syData.ListService.Comment()
                        {
                            Name = NickName,
                            Person = oCommenter,
                            Text = Comment,
                            List = oList
                        }.CreateComment();

                        oResponse.ResponseCode = STATUS_SUCCESS;
                    }
                    else
                    {
                        oResponse.ResponseCode = STATUS_INVALID_COMMENTER;
                    }
                }
                else
                {
                    oResponse.ResponseCode = STATUS_INVALID_NICKNAME;
                }
            }
            catch (Exception oException)
            {
                oResponse.ResponseCode = STATUS_ERROR;
                oLog.Error(string.Format("Error adding user [{0}], nicknamed [{1}], comment to list [{2}].", UserId, NickName, ListId), oException);
            }

            return oResponse;
        }

        /// <summary>
        /// Returns a list's comments oldest first, by InsertDate. A null list gives
        /// INVALID_COMMENTER, as in AddComment.
        /// </summary>
        public ListResponse<Comment> GetComments(string UserId, string ListId)
        {
            ListResponse<Comment> oResponse = new ListResponse<Comment>();
            syData.Security.Person oPerson;
            syData.ListService.List oList;

            try
            {
                oPerson = Utility.GetPerson(UserId);

                oList = Utility.GetList(oPerson, ListId, true);

                if (oList != null)
                {
                    oResponse.Items = oList.Comments.OrderBy(oComment => oComment.InsertDate).Select(oComment => new Comment { NickName = oComment.Name, Text = oComment.Text, DateTime = oComment.InsertDate }).ToList();
                    oResponse.ResponseCode = STATUS_SUCCESS;
                }
                else
                {
                    oResponse.ResponseCode = STATUS_INVALID_COMMENTER;
                }
            }
            catch (Exception oException)
            {
                oResponse.ResponseCode = STATUS_ERROR;
                oLog.Error(string.Format("Error retrieving comments for list: [{0}].", ListId), oException);
            }

            return oResponse;
        }

        /// <summary>
        /// Adds a performance to the user's cart. The cart is the list returned by Utility.GetCart,
        /// and here it is requested with true, as the person and the performance are.
        /// </summary>
        public ServiceResponse AddToCart(string UserId, string PerformanceId)
        {
            // The debug line records the raw arguments before any validation, so calls that later
            // fail still show their inputs.
            oLog.Debug(string.Format("AddToCart(UserId: {0}, PerformanceId: {1}", UserId, PerformanceId));

            ServiceResponse oResponse = new ServiceResponse();

            try
            {
                var oPerson = Utility.GetPerson(UserId, true);
                var oList = Utility.GetCart(oPerson, true);
                var oPerformance = Utility.GetPerformance(PerformanceId, true);

                // Only the performance is null-checked here. Its failure becomes ERROR through the
                // catch, with the performance code in the log message.
                if (oPerformance == null)
                {
                    throw new NullReferenceException(string.Format("A performance with code [{0}] could not be found or created.", PerformanceId));
                }

                Utility.AddPerformance(oList, oPerformance);

                oResponse.ResponseCode = STATUS_SUCCESS;
            }
            catch (Exception oException)
            {
                oResponse.ResponseCode = STATUS_ERROR;
                oLog.Error(string.Format("Error adding performance [{0}] to cart for user [{1}].", PerformanceId, UserId), oException);
            }

            return oResponse;
        }

        /// <summary>
        /// Reads the cart with the single-argument GetCart. A user with no cart gets SUCCESS and no
        /// Items set.
        /// </summary>
        public ListResponse<Performance> GetCartPerformances(string UserId)
        {
            ListResponse<Performance> oResponse = new ListResponse<Performance>();
            syData.Security.Person oPerson;
            syData.ListService.List oList;

            try
            {
                oPerson = Utility.GetPerson(UserId);
                oList = Utility.GetCart(oPerson);

                if (oList != null)
                {
                    oResponse.Items = oList.ListPerformances.Select(oListPerformance => new Performance() { PerformanceId = oListPerformance.Performance.Code, AddDate = oListPerformance.InsertDate }).ToList();
                }

                oResponse.ResponseCode = STATUS_SUCCESS;
            }
            catch (Exception oException)
            {
                oResponse.ResponseCode = STATUS_ERROR;
                oLog.Error(string.Format("Error getting performances from cart for user [{0}].", UserId), oException);
            }

            return oResponse;
        }
        /// <summary>
        /// Removes every link row between the cart and the performance. A missing cart or
        /// performance is treated as already removed and returns SUCCESS.
        /// </summary>
        public ServiceResponse RemoveFromCart(string UserId, string PerformanceId)
        {
            oLog.Debug(string.Format("RemoveFromCart(UserId: {0}, PerformanceId: {1}", UserId, PerformanceId));

            ServiceResponse oResponse = new ServiceResponse();

            try
            {
                syData.Security.Person oPerson = Utility.GetPerson(UserId);

                syData.ListService.List oList = Utility.GetCart(oPerson);

                if (oList != null)
                {
                    // Unlike RemoveFromList, this resolves the code through Utility.GetPerformance
                    // and not through a direct read by code.
                    syData.ListService.Performance oPerformance = Utility.GetPerformance(PerformanceId);

					if (oPerformance != null)
					{						
						foreach (var oListPerformance in syData.ListService.ListPerformance.ReadByListIdAndPerformanceId(oList.ListId, oPerformance.PerformanceId))
						{
							oListPerformance.Delete();
						}
					}
                }

                oResponse.ResponseCode = STATUS_SUCCESS;


            }
            catch (Exception oException)
            {
                oResponse.ResponseCode = STATUS_ERROR;
                oLog.Error(string.Format("Error removing performance [{0}] from cart for user [{1}].", PerformanceId, UserId), oException);
            }

            return oResponse;
        }

        /// <summary>
        /// Deletes every performance link on the user's cart. The cart list itself stays, so later
        /// cart calls keep using it.
        /// </summary>
        public ServiceResponse EmptyCart(string UserId)
        {
            ServiceResponse oResponse = new ServiceResponse();

            try
            {
                syData.Security.Person oPerson = Utility.GetPerson(UserId);

                syData.ListService.List oList = Utility.GetCart(oPerson);

                if (oList != null)
                {
                    foreach (syData.ListService.ListPerformance oListPerformance in oList.ListPerformances)
                    {
                        oListPerformance.Delete();
                    }
                }

                oResponse.ResponseCode = STATUS_SUCCESS;
            }
            catch (Exception oException)
            {
                oResponse.ResponseCode = STATUS_ERROR;
                oLog.Error(string.Format("Error emptying performances from cart for user [{0}].", UserId), oException);
            }

            return oResponse;
        }


        /// <summary>
        /// Folds OldUserId's data into MergeUserId. If the merge user has no record yet, the old
        /// person is renamed to the merge id instead. The merge id must pass Utility.GetCleanId. A
        /// null result throws FormatException, which ends as ERROR before any data changes.
        /// </summary>
        public ServiceResponse MergeUser(string OldUserId, string MergeUserId)
        {
            ServiceResponse oResponse = new ServiceResponse();

            try
            {
                string MergeUserOriginalId;

                if ((MergeUserOriginalId = Utility.GetCleanId(MergeUserId)) == null)
                {
                    throw new FormatException(string.Format("Merge User Id: {0} is not in a valid format.", MergeUserId));
                }

                // The merge person is looked up by the raw MergeUserId, while the rename below
                // stores the cleaned id returned by GetCleanId.
                syData.Security.Person oOldPerson = Utility.GetPerson(OldUserId);
                syData.Security.Person oMergePerson = Utility.GetPerson(MergeUserId);

                if (oOldPerson != null)
                {
                    if (oMergePerson != null)
                    {
                        syData.ListService.List oNewList;

                        // Each old list is paired with a merge-user list only when both Name and
                        // IsCart match. So an old cart merges into the merge user's cart and never
                        // into an ordinary list of the same name.
                        foreach (syData.ListService.List oOldList in oOldPerson.OwnerLists)
                        {
                            oNewList = oMergePerson.OwnerLists.Where(x => x.Name == oOldList.Name && x.IsCart == oOldList.IsCart).FirstOrDefault();

                            // With no matching list, the whole list, with its performances,
                            // invitations and comments, changes owner through a single update.
                            if (oNewList == null)
                            {
                                oOldList.OwnerPerson = oMergePerson;
                                oOldList.Update();
                            }
                            else
                            {
                                syData.ListService.ListPerformance oNewListPerformance;
                                // A performance is copied to the matching list only if that list
                                // lacks it, compared by PerformanceId. The old link is deleted in
                                // both cases. For example, old {A, B} into new {B} leaves new {A,
                                // B} and old empty.
                                foreach (syData.ListService.ListPerformance oOldListPerformance in oOldList.ListPerformances)
                                {
                                    oNewListPerformance = oNewList.ReadListPerformancesByPerformanceId(oOldListPerformance.Performance.PerformanceId).FirstOrDefault();

                                    if (oNewListPerformance == null)
                                    {
                                        oNewListPerformance = new syData.ListService.ListPerformance() { Performance = oOldListPerformance.Performance, List = oNewList }.CreateListPerformance();
                                    }

                                    oOldListPerformance.Delete();
                                }

                                // Invitations on the old list are moved to the matching list, so
                                // anyone who claimed them now reaches the merged list through the
                                // same invitation code.
                                foreach (syData.Security.Invitation oInvitation in oOldList.Invitations)
                                {
                                    oInvitation.List = oNewList;
                                    oInvitation.Update();
                                }

                                foreach (syData.ListService.Comment oComment in oOldList.Comments)
                                {
                                    oComment.List = oNewList;
                                    // Only the old user's own comments are reassigned to the merge
                                    // user, checked by reference equality on the person object.
                                    // Comments by other people keep their author and just move
                                    // lists.
                                    if (oComment.Person == oOldPerson)
                                    {
                                        oComment.Person = oMergePerson;
                                    }

                                    oComment.Update();
                                }
                            }
                        }

                        // This runs whether or not any lists were merged. It moves every
                        // invitation the old user had claimed to the merge user, so their shared
                        // lists follow them.
                        foreach (syData.Security.Invitation oInvitation in syData.Security.Invitation.ReadByClaimedPersonId(oOldPerson.PersonId))
                        {
                            oInvitation.ClaimedPerson = oMergePerson;
                            oInvitation.Update();
                        }

                        oResponse.ResponseCode = STATUS_SUCCESS;
                    }
                    else
                    {
                        // When no merge user exists yet, the old person simply takes on the
                        // cleaned merge id. All lists, invitations and comments keep pointing at
                        // the same person record.
                        oOldPerson.Code = MergeUserOriginalId;
                        oOldPerson.Update();

                        oResponse.ResponseCode = STATUS_SUCCESS;
                    }
                }
                else
                {
                    oResponse.ResponseCode = STATUS_INVALID_USER_ID;
                }
            }
            catch (Exception oException)
            {
                oResponse.ResponseCode = STATUS_ERROR;
                oLog.Error(string.Format("Error merging old user [{0}] with new user [{1}].", OldUserId, MergeUserId), oException);
            }

            return oResponse;
        }
        #endregion

        #region Status constants
        /// <summary>
        /// These values are written into ResponseCode, and callers compare against these exact
        /// strings. STATUS_ERROR always means an exception was caught and logged, while the
        /// INVALID_ codes report lookups or checks that failed with no exception.
        /// </summary>
        public static readonly string STATUS_SUCCESS = "SUCCESS";
        public static readonly string STATUS_ERROR = "ERROR";
        public static readonly string STATUS_INVALID_EMAIL_FORMAT = "INVALID_EMAIL_FORMAT";
        public static readonly string STATUS_INVALID_LIST = "INVALID_LIST";
        public static readonly string STATUS_INVALID_LIST_SHARE = "INVALID_LIST_SHARE";
        public static readonly string STATUS_INVALID_USER_ID = "INVALID_USER_ID";
        public static readonly string STATUS_INVALID_INVITATION = "INVALID_INVITATION";
        public static readonly string STATUS_INVALID_EMAIL = "INVALID_EMAIL";
        public static readonly string STATUS_INVALID_INVITATION_CODE = "INVALID_INVITATION_CODE";
        public static readonly string STATUS_INVALID_COMMENTER = "INVALID_COMMENTER";
        public static readonly string STATUS_INVALID_NICKNAME = "INVALID_NICKNAME";

        #endregion
    }
}
