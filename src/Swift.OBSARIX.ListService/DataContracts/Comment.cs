/*
 * Carries one comment on a list: the author's nickname, the text and its timestamp, as GetComments
 * returns them.
 */
using System;
using System.Runtime.Serialization;

namespace Swift.OBSARIX.ListService.DataContracts
{
    [DataContract()]
    public class Comment
    {
        private string _nickName;
        [DataMember()]
        public string NickName
        {
            get { return _nickName; }
            set { _nickName = value; }
        }



        private string _text;
        [DataMember()]
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }



        /// <summary>
        /// DateTime is a value type, so a comment whose time was never set serializes as
        /// DateTime.MinValue, not null.
        /// </summary>
        private DateTime _dateTime;
        [DataMember()]
        public DateTime DateTime
        {
            get { return _dateTime; }
            set { _dateTime = value; }
        }
    }
}
