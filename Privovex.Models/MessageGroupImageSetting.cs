/*
 * Carries a new icon for the message group with the given Id.
 */
namespace Privovex.Models
{
    public class MessageGroupImageSetting
    {
        public string GroupIcon;
        public int GroupId;
    }
}
