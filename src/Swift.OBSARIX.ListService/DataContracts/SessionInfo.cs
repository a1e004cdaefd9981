/*
 * Holds the user id that CreateSessionUser returns, which clients pass as UserId in later calls.
 */
using System.ServiceModel;
using System.Runtime.Serialization;

namespace Swift.OBSARIX.ListService.DataContracts
{
    [DataContract()]
    public class SessionInfo
    {
        private string _userId;
        [DataMember()]
        public string UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }
    }
}
