/*
 * Explicit values 0 through 7 keep the numbers stable even if the members are reordered.
 */
namespace Privovex.Models
{
    public enum MessageContentType
    {
        混合 = 0,
        文字 = 1,
        语音 = 2,
        图片 = 3,
        应用 = 4,
        网址 = 5,
        通知 = 6,
        邀请 = 7
    }
}
