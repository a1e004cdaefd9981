/*
 * Looks up persons, lists, carts and performances by cleaned id, name or flag, and can create them
 * when missing. Each lookup takes the first match from a read call. The overloads without a flag
 * pass false, so they never create anything. Lookups of persons and lists also stamp the access
 * date and save the record. AddPerformance then links a performance to a list at most once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Swift.OBSARIX.ListService.Data.ListService;
using Swift.OBSARIX.ListService.Data.Security;
using Swift.OBSARIX.ListService.Data;

namespace Swift.OBSARIX.ListService.Implementation
{
    /// <summary>
    /// Static utility class.
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// Returns the trimmed, lowercased id, or null for null, empty or whitespace-only input: "
        /// AbC " gives "abc" and "   " gives null. Person and performance codes are looked up in
        /// this form.
        /// </summary>
        public static string GetCleanId(string sId)
        {
            if (!string.IsNullOrEmpty(sId) && (sId = sId.Trim().ToLower()).Length > 0)
                return sId;
            else
                return null;
        }

        public static Person CreateSession()
        {
            // A session is a person whose Code is a fresh random GUID, so it needs no id from the
            // caller.
            return (new Person() { Code = Guid.NewGuid().ToString(), IsSession = true }).CreatePerson();
        }

        public static Person GetPerson(string sUserId)
        {
            return Utility.GetPerson(sUserId, false);
        }

        public static Person GetPerson(string sUserId, bool bAutoCreate)
        {
            // An id that cleans to null returns null without creating anything, even when
            // bAutoCreate is true.
            if ((sUserId = GetCleanId(sUserId)) != null)
            {
                Person oPerson = Person.ReadByCodeField(sUserId).FirstOrDefault();

                if (oPerson != null)
                {
                    // Only a person who already exists gets the access date stamped and saved
                    // here; a newly created person skips this step.
                    oPerson.LastAccessDate = DateTime.Now;
                    oPerson.Update();
                }
                else if (bAutoCreate)
                    oPerson = (new Person() { Code = sUserId }).CreatePerson();

                return oPerson;
            }
            else
                return null;
        }

        public static List GetList(Person oPerson, string sListId, bool bIncludeInvites)
        {
            // The list id is matched as given, without GetCleanId, first against lists the person
            // owns.
            List oList = (oPerson != null) ? oPerson.ReadOwnerListsByCodeField(sListId).FirstOrDefault() : null;

            // Invitations are searched by the same code only when no owned list matched. This also
            // runs when oPerson is null, so an invited list can be found without a person.
            if (bIncludeInvites)
                oList =
                    oList ??
                    (from Invitation oInvitation in
                         Invitation.ReadByCodeField(sListId)
                     select oInvitation.List).FirstOrDefault();

            // Whichever source found the list, the access date is stamped and saved; null is
            // returned unchanged.
            if (oList != null)
            {
                oList.LastAccessDate = DateTime.Now;
                oList.Update();
            }

            return oList;
        }

        public static List GetNamedList(Person oPerson, string sListName)
        {
            return Utility.GetNamedList(oPerson, sListName, false);
        }

        public static List GetNamedList(Person oPerson, string sListName, bool bAutoCreate)
        {
            if (oPerson != null)
            {
                // Lists are matched by name, and the first owned match wins. An auto-created list
                // gets a random GUID code and is not a cart.
                List oList = oPerson.ReadOwnerListsByNameField(sListName).FirstOrDefault();

                if (oList == null)
                    if (bAutoCreate)
                        oList = (new List() { Name = sListName, Code = Guid.NewGuid().ToString(), IsCart = false, OwnerPerson = oPerson }).CreateList();

                return oList;
            }
            else
                return null;
        }

        public static List GetCart(Person oPerson)
        {
            return Utility.GetCart(oPerson, false);
        }

        public static List GetCart(Person oPerson, bool bAutoCreate)
        {
            if (oPerson != null)
            {
                // The cart is the owner's first list flagged IsCart. When one is auto-created, it
                // has an empty name and a random GUID code.
                List oList = oPerson.ReadOwnerListsByIsCartField(true).FirstOrDefault();

                if (oList == null)
                    if (bAutoCreate)
                        oList = (new List() { Name = string.Empty, Code = Guid.NewGuid().ToString(), IsCart = true, OwnerPerson = oPerson }).CreateList();

                return oList;
            }
            else
                return null;
        }

        public static Performance GetPerformance(string sPerformanceId)
        {
            return Utility.GetPerformance(sPerformanceId, false);
        }

        public static Performance GetPerformance(string sPerformanceId, bool bAutoCreate)
        {
            // Works like GetPerson, but no access date is recorded.
            if ((sPerformanceId = GetCleanId(sPerformanceId)) != null)
            {
                Data.ListService.Performance oPerformance = Performance.ReadByCodeField(sPerformanceId).FirstOrDefault();

                if (oPerformance == null)
                    if (bAutoCreate)
                        oPerformance = (new Performance() { Code = sPerformanceId }).CreatePerformance();

                return oPerformance;
            }
            else
                return null;
        }

        /// <summary>
        /// If the specified performance is not yet included in the list, insert the performance.
        /// </summary>
        public static void AddPerformance(List oList, Performance oPerformance)
        {
            if (oList != null && oPerformance != null)
            {
                // Checking for an existing link keeps each performance in a list at most once. A
                // null list or performance does nothing.
                ListPerformance[] aoListPerformance = ListPerformance.ReadByListIdAndPerformanceId(oList.ListId, oPerformance.PerformanceId);

                if (aoListPerformance.Length == 0)
                    (new ListPerformance() { List = oList, Performance = oPerformance }).CreateListPerformance();
            }
        }
    }
}
