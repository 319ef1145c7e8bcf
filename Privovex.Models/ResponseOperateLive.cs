/*
 * Response describing a live room operation: active flag, creation time, room and operator.
 */
namespace Privovex.Models
{
    public class ResponseOperateLive
    {
        public int active;
        public long createtime;
        public long operatorId;
        public string operatorname;
        public string roomid;
    }
}
