/*
 * Declares an empty NavigateMessage subclass; it adds no members or behavior.
 */
using Privovex.Models.Other;

namespace Privovex.BroadcastRoom.Common
{
    public class CourseNavigateMessage : NavigateMessage
    {
    }
}
