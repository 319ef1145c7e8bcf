/*
 * A single flag saying whether the server is formal; as a bool field it defaults to false.
 */
namespace Privovex.Models.System
{
    public class ServerTypeInfo
    {
        public bool IsFormal;
    }
}
