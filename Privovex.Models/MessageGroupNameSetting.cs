/*
 * Carries a new name for the message group with the given Id.
 */
namespace Privovex.Models
{
    public class MessageGroupNameSetting
    {
        public int GroupId;
        public string GroupName;
    }
}
