/*
 * Carries both a new icon and a new name for one message group.
 */
namespace Privovex.Models
{
    public class MessageGroupSetting
    {
        public string GroupIcon;
        public int GroupId;
        public string GroupName;
    }
}
