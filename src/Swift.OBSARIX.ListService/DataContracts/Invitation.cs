/*
 * Describes one share of a list. ShareList and GetShares return these in a ListResponse. The
 * InvitationCode is the value UnshareList and AttachList take to point at a share. Name, Message
 * and Email hold what was supplied when sharing.
 */
using System.Runtime.Serialization;

namespace Swift.OBSARIX.ListService.DataContracts
{
    [DataContract()]
    public class Invitation
    {
        /// <summary>
        /// AttachList pairs this code with an email address, so both values must reach the client
        /// that attaches the list.
        /// </summary>
        private string _invitationCode;
        [DataMember()]
        public string InvitationCode
        {
            get { return _invitationCode; }
            set { _invitationCode = value; }
        }



        private string _name;
        [DataMember()]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }



        private string _message;
        [DataMember()]
        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }



        private string _email;
        [DataMember()]
        public string Email
        {
            get { return _email; }
            set { _email = value; }
        }
    }
}
