/*
 * Query for an owner's group count; KeyQuery defaults to empty, not null.
 */
namespace Privovex.Models
{
    public class QueryMessageGroupAmount
    {
        public int OwnerId;
        public string KeyQuery = string.Empty;
    }
}
