/*
 * xUnit tests drive the list service in-process through its public operations and check each
 * response code against the service's STATUS constants. They confirm the results by reading them
 * back through other operations. Helpers build fresh users, lists and invitations with
 * GUID-suffixed ids, so no test depends on rows another test left behind. The first group arranges
 * data, calls one operation and checks it. The second group checks rejections, case-insensitive
 * matching, merging and direct saves through the data classes `Person` and `List`.
 */
using System;
using System.Linq;
using Swift.OBSARIX.ListService.Data.ListService;
using Swift.OBSARIX.ListService.Data.Security;
using Xunit;
using Service = Swift.OBSARIX.ListService.Implementation.ListService;

namespace Swift.OBSARIX.ListService.Tests
{
    /// <summary>
    /// The service's operations, through the data classes, the SQL Server stand-in and PostgreSQL.
    /// </summary>
    public class ListServiceTests
    {
        /// <summary>
        /// xUnit builds a new test-class instance for every test, so each test gets its own service
        /// object, but the data it writes is not cleared between tests.
        /// </summary>
        private readonly Service oService = new Service();

        /// <summary>
        /// For example, Unique("p") gives "p-" followed by a new GUID, so performance, list and
        /// invitation ids never repeat across tests or runs.
        /// </summary>
        private static string Unique(string sPrefix)
        {
            return sPrefix + "-" + Guid.NewGuid();
        }

        /// <summary>
        /// Reads Item without checking the response code, so a failed call surfaces as an exception
        /// in the calling test rather than as an assertion.
        /// </summary>
        private string NewUser()
        {
            return this.oService.CreateSessionUser().Item.UserId;
        }

        /// <summary>
        /// Each performance goes through its own AddToList call on the same name; the first call
        /// creates the list and later ones reuse it. For example, NewList(u, "A", p1, p2) makes two
        /// calls and returns the list id both report. It returns null when no performance id is
        /// passed.
        /// </summary>
        private string NewList(string sUserId, string sName, params string[] asPerformanceIds)
        {
            string sListId = null;
            foreach (string sPerformanceId in asPerformanceIds)
            {
                sListId = this.oService.AddToList(sUserId, sName, sPerformanceId).Item.ListId;
            }
            return sListId;
        }

        /// <summary>
        /// Keeps the service's order, so assertions on this array check order as well as content.
        /// </summary>
        private string[] Performances(string sUserId, string sListId)
        {
            return this.oService.GetPerformances(sUserId, sListId).Items.Select(o => o.PerformanceId).ToArray();
        }

        /// <summary>
        /// Keeps the service's order, so assertions on these addresses check order as well as
        /// content.
        /// </summary>
        private string[] Emails(string sUserId, string sListId)
        {
            return this.oService.GetShares(sUserId, sListId).Items.Select(o => o.Email).ToArray();
        }

        private string Share(string sUserId, string sListId, string sEmail)
        {
            // Shares with one address, from "Ann", with message "Look". Single() throws unless
            // exactly one invitation comes back. The returned code later serves as the list id a
            // guest reads, comments on or claims.
            return this.oService.ShareList(sUserId, "Ann", null, sListId, new[] { sEmail }, "Look").Items.Single().InvitationCode;
        }

        #region One test an operation

        [Fact]
        public void CreateSessionUser_CreatesASessionPerson()
        {
            var oResponse = this.oService.CreateSessionUser();

            Assert.Equal(Service.STATUS_SUCCESS, oResponse.ResponseCode);
            // Reads the stored person straight from the data class to prove the new user is
            // flagged as a session user.
            Assert.True(Person.ReadByCodeField(oResponse.Item.UserId).Single().IsSession);
        }

        [Fact]
        public void AddToList_CreatesUserListAndPerformance()
        {
            // The user id is a bare GUID never created through CreateSessionUser, so AddToList
            // must accept or create an unknown user on its own.
            string sUserId = Guid.NewGuid().ToString(), sPerformanceId = Unique("p");

            var oResponse = this.oService.AddToList(sUserId, "Favourites", sPerformanceId);

            Assert.Equal(Service.STATUS_SUCCESS, oResponse.ResponseCode);
            Assert.Equal("Favourites", oResponse.Item.Name);
            Assert.Equal(new[] { sPerformanceId }, this.Performances(sUserId, oResponse.Item.ListId));
        }

        [Fact]
        public void GetOwnedLists_LeavesTheCartOut()
        {
            string sUserId = this.NewUser();
            string sListId = this.NewList(sUserId, "A", Unique("p"));
            this.NewList(sUserId, "B", Unique("p"));
            // A cart is made for the same user so the test proves GetOwnedLists leaves it out.
            this.oService.AddToCart(sUserId, Unique("p"));

            var oResponse = this.oService.GetOwnedLists(sUserId);

            Assert.Equal(Service.STATUS_SUCCESS, oResponse.ResponseCode);
            // Lists are expected in creation order, A then B, and the first item must carry the id
            // NewList returned.
            Assert.Equal(new[] { "A", "B" }, oResponse.Items.Select(o => o.Name));
            Assert.Equal(sListId, oResponse.Items[0].ListId);
        }

        [Fact]
        public void GetPerformances_ReturnsThemWithTheirAddDates()
        {
            string sUserId = this.NewUser(), sFirst = Unique("p"), sSecond = Unique("p");
            string sListId = this.NewList(sUserId, "A", sFirst, sSecond);

            var oResponse = this.oService.GetPerformances(sUserId, sListId);

            Assert.Equal(Service.STATUS_SUCCESS, oResponse.ResponseCode);
            Assert.Equal(new[] { sFirst, sSecond }, oResponse.Items.Select(o => o.PerformanceId));
            // Each add date must fall within one minute either side of the local clock at check
            // time.
            Assert.All(oResponse.Items, o => Assert.InRange(o.AddDate, DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1)));
        }

        [Fact]
        public void RemoveFromList_RemovesThatPerformance()
        {
            string sUserId = this.NewUser(), sKept = Unique("p"), sRemoved = Unique("p");
            // The removed performance is added first, so removal is proven on an entry that is not
            // the last one.
            string sListId = this.NewList(sUserId, "A", sRemoved, sKept);

            Assert.Equal(Service.STATUS_SUCCESS, this.oService.RemoveFromList(sUserId, sListId, sRemoved).ResponseCode);
            Assert.Equal(new[] { sKept }, this.Performances(sUserId, sListId));
        }

        [Fact]
        public void ShareList_CreatesOneInvitationPerAddress()
        {
            string sUserId = this.NewUser();
            string sListId = this.NewList(sUserId, "Opera", Unique("p"));

            // Passes an empty string where Share passes null, so both values must be accepted.
            var oResponse = this.oService.ShareList(sUserId, "Ann", "", sListId, new[] { "a@example.com", "b@example.com" }, "Look");

            Assert.Equal(Service.STATUS_SUCCESS, oResponse.ResponseCode);
            Assert.Equal(new[] { "a@example.com", "b@example.com" }, oResponse.Items.Select(o => o.Email));
            // Joins name and message so one comparison checks that every invitation carries the
            // list name "Opera" and the message "Look".
            Assert.All(oResponse.Items, o => Assert.Equal("Opera|Look", o.Name + "|" + o.Message));
            Assert.NotEqual(oResponse.Items[0].InvitationCode, oResponse.Items[1].InvitationCode);
        }

        [Fact]
        public void GetShares_ListsTheInvitations()
        {
            string sUserId = this.NewUser();
            string sListId = this.NewList(sUserId, "A", Unique("p"));
            string sCode = this.Share(sUserId, sListId, "a@example.com");

            var oResponse = this.oService.GetShares(sUserId, sListId);

            Assert.Equal(Service.STATUS_SUCCESS, oResponse.ResponseCode);
            Assert.Equal(sCode, oResponse.Items.Single().InvitationCode);
            Assert.Equal("a@example.com", oResponse.Items.Single().Email);
        }

        [Fact]
        public void UnshareList_DeletesThatInvitation()
        {
            string sUserId = this.NewUser();
            string sListId = this.NewList(sUserId, "A", Unique("p"));
            string sCode = this.Share(sUserId, sListId, "a@example.com");
            // A second invitation shows that only the one with the given code is deleted.
            this.Share(sUserId, sListId, "b@example.com");

            Assert.Equal(Service.STATUS_SUCCESS, this.oService.UnshareList(sUserId, sListId, sCode).ResponseCode);
            Assert.Equal(new[] { "b@example.com" }, this.Emails(sUserId, sListId));
        }

        [Fact]
        public void AttachList_ClaimsTheInvitation()
        {
            string sOwnerId = this.NewUser(), sGuestId = this.NewUser();
            string sCode = this.Share(sOwnerId, this.NewList(sOwnerId, "Opera", Unique("p")), "Guest@Example.com");

            // The claim uses a leading space and lower case, so the address match must ignore case
            // and surrounding white space.
            var oResponse = this.oService.AttachList(sGuestId, " guest@example.com", sCode);

            Assert.Equal(Service.STATUS_SUCCESS, oResponse.ResponseCode);
            // The attached list's id is the invitation code, not the owner's list id, while its
            // name is the owner's list name.
            Assert.Equal(sCode + "|Opera", oResponse.Item.ListId + "|" + oResponse.Item.Name);
            Assert.Equal(new[] { sCode }, this.oService.GetSharedLists(sGuestId).Items.Select(o => o.ListId));
        }

        [Fact]
        public void GetSharedLists_ReturnsTheClaimedInvitations()
        {
            string sOwnerId = this.NewUser(), sGuestId = this.NewUser();
            string sFirst = this.Share(sOwnerId, this.NewList(sOwnerId, "A", Unique("p")), "g@example.com");
            string sSecond = this.Share(sOwnerId, this.NewList(sOwnerId, "B", Unique("p")), "g@example.com");
            this.oService.AttachList(sGuestId, "g@example.com", sFirst);
            this.oService.AttachList(sGuestId, "g@example.com", sSecond);

            var oResponse = this.oService.GetSharedLists(sGuestId);

            Assert.Equal(Service.STATUS_SUCCESS, oResponse.ResponseCode);
            // Both claims are expected in the order they were attached, each with its own list
            // name.
            Assert.Equal(new[] { sFirst + "|A", sSecond + "|B" }, oResponse.Items.Select(o => o.ListId + "|" + o.Name));
        }

        [Fact]
        public void AddComment_AddsItToTheList()
        {
            string sUserId = this.NewUser();
            string sListId = this.NewList(sUserId, "A", Unique("p"));

            // The nickname " Ann " is expected back as "Ann", so it must be trimmed before
            // storing.
            Assert.Equal(Service.STATUS_SUCCESS, this.oService.AddComment(sUserId, sListId, " Ann ", "Great").ResponseCode);
            var oComment = this.oService.GetComments(sUserId, sListId).Items.Single();
            Assert.Equal("Ann|Great", oComment.NickName + "|" + oComment.Text);
        }

        [Fact]
        public void GetComments_ReturnsThemInInsertOrder()
        {
            string sUserId = this.NewUser();
            string sListId = this.NewList(sUserId, "A", Unique("p"));
            this.oService.AddComment(sUserId, sListId, "Ann", "first");
            this.oService.AddComment(sUserId, sListId, "Bob", "second");

            var oResponse = this.oService.GetComments(sUserId, sListId);

            Assert.Equal(Service.STATUS_SUCCESS, oResponse.ResponseCode);
            Assert.Equal(new[] { "Ann:first", "Bob:second" }, oResponse.Items.Select(o => o.NickName + ":" + o.Text));
        }

        [Fact]
        public void AddToCart_MakesTheCartAndAddsThePerformance()
        {
            string sUserId = this.NewUser(), sPerformanceId = Unique("p");

            Assert.Equal(Service.STATUS_SUCCESS, this.oService.AddToCart(sUserId, sPerformanceId).ResponseCode);
            Assert.Equal(new[] { sPerformanceId }, this.oService.GetCartPerformances(sUserId).Items.Select(o => o.PerformanceId));
        }

        [Fact]
        public void GetCartPerformances_ReturnsTheCartOnly()
        {
            string sUserId = this.NewUser(), sFirst = Unique("p"), sSecond = Unique("p");
            // A named list is made too, so the cart read must skip it.
            this.NewList(sUserId, "A", Unique("p"));
            this.oService.AddToCart(sUserId, sFirst);
            this.oService.AddToCart(sUserId, sSecond);

            var oResponse = this.oService.GetCartPerformances(sUserId);

            Assert.Equal(Service.STATUS_SUCCESS, oResponse.ResponseCode);
            Assert.Equal(new[] { sFirst, sSecond }, oResponse.Items.Select(o => o.PerformanceId));
        }

        [Fact]
        public void RemoveFromCart_RemovesThatPerformance()
        {
            string sUserId = this.NewUser(), sKept = Unique("p"), sRemoved = Unique("p");
            this.oService.AddToCart(sUserId, sKept);
            this.oService.AddToCart(sUserId, sRemoved);

            Assert.Equal(Service.STATUS_SUCCESS, this.oService.RemoveFromCart(sUserId, sRemoved).ResponseCode);
            Assert.Equal(new[] { sKept }, this.oService.GetCartPerformances(sUserId).Items.Select(o => o.PerformanceId));
        }

        [Fact]
        public void EmptyCart_LeavesNoPerformance()
        {
            string sUserId = this.NewUser();
            this.oService.AddToCart(sUserId, Unique("p"));
            this.oService.AddToCart(sUserId, Unique("p"));

            Assert.Equal(Service.STATUS_SUCCESS, this.oService.EmptyCart(sUserId).ResponseCode);
            // Emptying keeps the cart readable: the read succeeds and returns no items rather than
            // failing.
            Assert.Empty(this.oService.GetCartPerformances(sUserId).Items);
        }

        [Fact]
        public void MergeUser_MovesListsInvitationsCommentsAndClaims()
        {
            string sOldId = this.NewUser(), sMergeId = this.NewUser(), sOtherId = this.NewUser();
            string sOld = Unique("p"), sMerge = Unique("p");
            // The old user adds the same performance to two lists, "Shared" and "Own". The merge
            // user already has its own "Shared" list, so the names collide.
            string sOldSharedId = this.NewList(sOldId, "Shared", sOld);
            this.NewList(sOldId, "Own", sOld);
            string sMergeSharedId = this.NewList(sMergeId, "Shared", sMerge);
            this.Share(sOldId, sOldSharedId, "a@example.com");
            this.oService.AddComment(sOldId, sOldSharedId, "Ann", "mine");
            string sClaimed = this.Share(sOtherId, this.NewList(sOtherId, "Other", Unique("p")), "old@example.com");
            // The old user also claims an invitation from a third user, to check that claims move
            // as well.
            this.oService.AttachList(sOldId, "old@example.com", sClaimed);

            Assert.Equal(Service.STATUS_SUCCESS, this.oService.MergeUser(sOldId, sMergeId).ResponseCode);

            var aoLists = this.oService.GetOwnedLists(sMergeId).Items;
            // The same-named lists are combined, leaving the merge user with just "Own" and
            // "Shared".
            Assert.Equal(new[] { "Own", "Shared" }, aoLists.Select(o => o.Name));
            Assert.Equal(new[] { sOld }, this.Performances(sMergeId, aoLists[0].ListId));
            // The combined "Shared" list keeps the merge user's id and holds sMerge, followed by
            // sOld from the old list.
            Assert.Equal(new[] { sMerge, sOld }, this.Performances(sMergeId, sMergeSharedId));
            // Read through the old user, the old "Shared" list id now gives no performances.
            Assert.Empty(this.Performances(sOldId, sOldSharedId));
            // The invitation and the comment on the old "Shared" list both move to the merge
            // user's "Shared" list.
            Assert.Equal(new[] { "a@example.com" }, this.Emails(sMergeId, sMergeSharedId));
            Assert.Equal("mine", this.oService.GetComments(sMergeId, sMergeSharedId).Items.Single().Text);
            // The claim the old user made now appears among the merge user's shared lists.
            Assert.Equal(new[] { sClaimed }, this.oService.GetSharedLists(sMergeId).Items.Select(o => o.ListId));
        }

        #endregion

        #region Rules and error paths

        [Fact]
        public void AddComment_RejectsABlankNicknameAndAnUnknownList()
        {
            string sUserId = this.NewUser();
            string sListId = this.NewList(sUserId, "A", Unique("p"));

            // A nickname of only spaces counts as blank and is rejected.
            Assert.Equal(Service.STATUS_INVALID_NICKNAME, this.oService.AddComment(sUserId, sListId, "  ", "text").ResponseCode);
            // An unknown list id answers INVALID_COMMENTER for both adding and reading comments,
            // not INVALID_LIST.
            Assert.Equal(Service.STATUS_INVALID_COMMENTER, this.oService.AddComment(sUserId, Unique("list"), "Ann", "text").ResponseCode);
            Assert.Equal(Service.STATUS_INVALID_COMMENTER, this.oService.GetComments(sUserId, Unique("list")).ResponseCode);
            // Confirms the rejected blank-nickname comment stored nothing.
            Assert.Empty(this.oService.GetComments(sUserId, sListId).Items);
        }

        [Fact]
        public void ShareAndUnshare_RejectAnUnknownUserAListNotOwnedAndAnUnknownInvitation()
        {
            string sOwnerId = this.NewUser(), sOtherId = this.NewUser();
            string sListId = this.NewList(sOwnerId, "A", Unique("p"));
            string sCode = this.Share(sOwnerId, sListId, "a@example.com");
            string[] asEmails = { "b@example.com" };

            // An unknown user is rejected before ownership of the list is checked.
            Assert.Equal(Service.STATUS_INVALID_USER_ID, this.oService.ShareList(Unique("nobody"), "Ann", null, sListId, asEmails, null).ResponseCode);
            // A real user who does not own the list gets INVALID_LIST.
            Assert.Equal(Service.STATUS_INVALID_LIST, this.oService.ShareList(sOtherId, "Ann", null, sListId, asEmails, null).ResponseCode);
            Assert.Equal(Service.STATUS_INVALID_USER_ID, this.oService.UnshareList(Unique("nobody"), sListId, sCode).ResponseCode);
            Assert.Equal(Service.STATUS_INVALID_LIST, this.oService.UnshareList(sOtherId, sListId, sCode).ResponseCode);
            // The owner with an unknown code gets INVALID_INVITATION.
            Assert.Equal(Service.STATUS_INVALID_INVITATION, this.oService.UnshareList(sOwnerId, sListId, Unique("code")).ResponseCode);
            Assert.Equal(Service.STATUS_INVALID_LIST, this.oService.GetShares(sOtherId, sListId).ResponseCode);
            // None of the rejected calls added or removed an invitation.
            Assert.Equal(new[] { "a@example.com" }, this.Emails(sOwnerId, sListId));
        }

        [Fact]
        public void AttachList_RejectsAnotherEmailAndAnUnknownCode()
        {
            string sOwnerId = this.NewUser(), sGuestId = this.NewUser();
            string sCode = this.Share(sOwnerId, this.NewList(sOwnerId, "A", Unique("p")), "guest@example.com");

            // A valid code claimed under another address answers INVALID_EMAIL. An unknown code
            // answers INVALID_INVITATION_CODE.
            Assert.Equal(Service.STATUS_INVALID_EMAIL, this.oService.AttachList(sGuestId, "other@example.com", sCode).ResponseCode);
            Assert.Equal(Service.STATUS_INVALID_INVITATION_CODE, this.oService.AttachList(sGuestId, "guest@example.com", Unique("code")).ResponseCode);
            // Neither rejected claim attached the list.
            Assert.Empty(this.oService.GetSharedLists(sGuestId).Items);
        }

        [Fact]
        public void SharedList_IsReadAndCommentedThroughItsInvitationCodeButNotChanged()
        {
            string sOwnerId = this.NewUser(), sGuestId = this.NewUser(), sPerformanceId = Unique("p");
            string sListId = this.NewList(sOwnerId, "A", sPerformanceId);
            string sCode = this.Share(sOwnerId, sListId, "guest@example.com");

            // The guest never calls AttachList, yet can read the list through the invitation code
            // alone.
            Assert.Equal(new[] { sPerformanceId }, this.Performances(sGuestId, sCode));
            Assert.Equal(Service.STATUS_SUCCESS, this.oService.AddComment(sGuestId, sCode, "Guest", "nice").ResponseCode);
            Assert.Equal("Guest", this.oService.GetComments(sGuestId, sCode).Items.Single().NickName);
            // The guest's comment lands on the owner's list and is visible through the owner's
            // list id.
            Assert.Equal("nice", this.oService.GetComments(sOwnerId, sListId).Items.Single().Text);
            // The result of this call is not asserted; only the next line's check matters, that
            // the performance is still there.
            this.oService.RemoveFromList(sGuestId, sCode, sPerformanceId);
            Assert.Equal(new[] { sPerformanceId }, this.Performances(sOwnerId, sListId));
        }

        [Fact]
        public void Ids_MatchWithoutRegardToCase_AndAPerformanceIsAddedOnce()
        {
            string sUserId = this.NewUser(), sPerformanceId = Unique("p"), sOther = Unique("p");
            // The user id is upper-cased here. The same performance is added once in lower case
            // and once in upper case, and must end up stored only once.
            string sListId = this.NewList(sUserId.ToUpper(), "Mixed", sPerformanceId, sPerformanceId.ToUpper(), sOther);

            // Adding under "MIXED" with the lower-case user id returns the same list, so list
            // names also match without regard to case. sOther is not duplicated.
            Assert.Equal(sListId, this.NewList(sUserId, "MIXED", sOther));
            // Reading with upper-cased user and list ids finds the list, and the performance ids
            // keep the casing of their first add.
            Assert.Equal(new[] { sPerformanceId, sOther }, this.Performances(sUserId.ToUpper(), sListId.ToUpper()));
            // Removing with the upper-cased performance id still removes the entry stored in lower
            // case.
            this.oService.RemoveFromList(sUserId, sListId, sPerformanceId.ToUpper());
            Assert.Equal(new[] { sOther }, this.Performances(sUserId, sListId));
        }

        [Fact]
        public void ListPerformances_SavesAnEntryReplacedThroughTheIndexer()
        {
            string sUserId = this.NewUser(), sReplaced = Unique("p"), sKept = Unique("p"), sNew = Unique("p");
            string sListId = this.NewList(sUserId, "A", sReplaced, sKept);
            List oList = List.ReadByCodeField(sListId).Single();

            // Replaces the first entry through the collection's indexer with a new entry naming
            // only the performance code.
            oList.ListPerformances[0] = new ListPerformance { Performance = new Performance { Code = sNew } };
            oList.Update(false, true);

            // After saving, the replaced performance is gone and the new one comes after the kept
            // one, rather than taking the replaced entry's place.
            Assert.Equal(new[] { sKept, sNew }, this.Performances(sUserId, sListId));
        }

        [Fact]
        public void MergeUser_RenamesTheOldUserWhenTheMergeUserIsUnknown()
        {
            // The merge id is never created as a user, which sends MergeUser down its rename path.
            string sOldId = this.NewUser(), sMergeId = Unique("Known");
            this.NewList(sOldId, "A", Unique("p"));

            Assert.Equal(Service.STATUS_SUCCESS, this.oService.MergeUser(sOldId, sMergeId).ResponseCode);
            Assert.Equal(new[] { "A" }, this.oService.GetOwnedLists(sMergeId).Items.Select(o => o.Name));
            // After the rename the old id owns nothing, and its list is found under the merge id.
            Assert.Empty(this.oService.GetOwnedLists(sOldId).Items);
        }

        [Fact]
        public void MergeUser_AnswersErrorForABlankMergeId()
        {
            // A merge id made only of white space answers the general STATUS_ERROR, not one of the
            // specific codes.
            Assert.Equal(Service.STATUS_ERROR, this.oService.MergeUser(this.NewUser(), " ").ResponseCode);
        }

        #endregion
    }
}
