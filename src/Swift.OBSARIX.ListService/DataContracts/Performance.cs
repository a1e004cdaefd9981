/*
 * Holds one performance entry in a list or the cart, with the time it was added. GetPerformances
 * and GetCartPerformances return these.
 */
using System;
using System.Runtime.Serialization;

namespace Swift.OBSARIX.ListService.DataContracts
{
    [DataContract()]
    public class Performance
    {
        private string _performanceId;
        [DataMember()]
        public string PerformanceId
        {
            get { return _performanceId; }
            set { _performanceId = value; }
        }
        /// <summary>
        /// An unset add date serializes as DateTime.MinValue, because DateTime cannot be null.
        /// </summary>
        private DateTime _addDate;
        [DataMember()]
        public DateTime AddDate
        {
            get { return _addDate; }
            set { _addDate = value; }
        }
    }
}
