using System.Drawing;

namespace Privovex.Video
{
    /// <summary>
    /// 新的一帧截图；bitmap 按引用传递，订阅者可以替换它
    /// </summary>
    public delegate void NewFrameHandler(object sender, ref Bitmap bitmap);
}
