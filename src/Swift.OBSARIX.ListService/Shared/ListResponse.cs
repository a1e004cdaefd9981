/*
 * Response that carries a list of T along with the inherited code and detail. Its contract name is
 * ListResponseOf plus T's contract name, for example ListResponseOfComment.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Swift.OBSARIX.ListService.Shared
{
    [DataContract(Name = "ListResponseOf{0}")]
    public class ListResponse<T> : ServiceResponse
    {
        private List<T> _items;
        [DataMember()]
        public List<T> Items
        {
            get { return _items; }
            set { _items = value; }
        }

        public ListResponse()
        {
            // The list starts empty, not null, so a response with no results sends an empty list.
            this.Items = new List<T>();
        }
    }
}
