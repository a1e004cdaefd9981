/*
 * Base response for every ListService operation, holding a code and a detail string.
 * ServiceResponse<T> adds one typed item. The generic contract puts T's contract name first, so
 * ServiceResponse<ListInfo> serializes as ListInfoServiceResponse.
 */
using System.Runtime.Serialization;

namespace Swift.OBSARIX.ListService.Shared
{
    [DataContract()]
    public class ServiceResponse
    {
        private string _responseCode;
        [DataMember()]
        public string ResponseCode
        {
            get { return _responseCode; }
            set { _responseCode = value; }
        }

        private string _responseDetail;
        [DataMember()]
        public string ResponseDetail
        {
            get { return _responseDetail; }
            set { _responseDetail = value; }
        }
    }

    [DataContract(Name="{0}ServiceResponse")]
    public class ServiceResponse<T> : ServiceResponse
    {
        /// <summary>
        /// If no item is set, this stays at T's default, which is null for class types such as
        /// ListInfo.
        /// </summary>
        private T _item;
        [DataMember()]
        public T Item
        {
            get { return _item; }
            set { _item = value; }
        }
    }
}
