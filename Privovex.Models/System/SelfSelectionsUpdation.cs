/*
 * Data contracts for user-level system calls: updating and reading a user's chosen items, stock
 * type names and advice text. The update and the response share the userid and choiceitems keys,
 * and the response adds a timestamp.
 */
using System.Runtime.Serialization;

namespace Privovex.Models.System
{
    [DataContract]
    public class SelfSelectionsUpdation
    {
        [DataMember(Name = "userid")]
        public int UserId { get; set; }

        [DataMember(Name = "choiceitems")]
        public string ChoiceItems { get; set; }
    }

    /// <summary>
    /// Timestamp is a string here, not a long as in the quote and K-line models.
    /// </summary>
    [DataContract]
    public class ResponsedSelfSelections
    {
        [DataMember(Name = "userid")]
        public int UserId { get; set; }

        [DataMember(Name = "choiceitems")]
        public string ChoiceItems { get; set; }

        [DataMember(Name = "timestamp")]
        public string Timestamp { get; set; }
    }

    /// <summary>
    /// Pairs an int id with a full name and a brief name.
    /// </summary>
    [DataContract]
    public class StockTypeInfo
    {
        [DataMember(Name = "id")]
        public int Id { get; set; }

        [DataMember(Name = "fullname")]
        public string FullName { get; set; }

        [DataMember(Name = "briefname")]
        public string BriefName { get; set; }
    }

    [DataContract]
    public class AdviceItem
    {
        [DataMember(Name = "userid")]
        public int UserId { get; set; }

        [DataMember(Name = "contents")]
        public string Contents { get; set; }
    }
}
