namespace Privovex.Models
{
    public class CaptureScreenData
    {
        /// <summary>
        /// BufferSize is a separate field and is not tied to ImageBytes.Length here.
        /// </summary>
        public int BufferSize;
        public byte[] ImageBytes;

        /// <summary>
        /// 房间Id
        /// </summary>
        public long RoomId;

        /// <summary>
        /// 用户Id
        /// </summary>
        public string UserId;
    }
}
