/*
 * Data contract for an attach-list result that adds nothing to the inherited list id and name.
 */
using System.Runtime.Serialization;

namespace Swift.OBSARIX.ListService.DataContracts
{
    [DataContract()]
    public class AttachListResponse : ListInfo
    {
    }
}
