/*
 * Declares a NavigateMessage subclass with no members of its own; both constructors only forward
 * to the base class.
 */
using Privovex.Models;
using Privovex.Models.Other;

namespace Privovex.BroadcastRoom.Common
{
    public class RoomSettingNavigateMessage : NavigateMessage
    {
        public RoomSettingNavigateMessage()
        {
        }

        public RoomSettingNavigateMessage(string targetView, object state, bool isBack = false)
            : base(targetView, state, isBack)
        {
        }
    }
}
