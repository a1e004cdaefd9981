/*
 * Identifies a list by id and display name, as list queries, AddToList and AttachList return it.
 */
using System.Runtime.Serialization;

namespace Swift.OBSARIX.ListService.DataContracts
{
    [DataContract()]
    public class ListInfo
    {
        /// <summary>
        /// RemoveFromList, GetPerformances, sharing and comment calls take this id, but AddToList
        /// takes a name instead.
        /// </summary>
        private string _listId;
        [DataMember()]
        public string ListId
        {
            get { return _listId; }
            set { _listId = value; }
        }

        private string _name;
        [DataMember()]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
    }
}
