using Privovex.Models.Forecast;

namespace Privovex.Controls.RichTextBox.RichTextEditor.Controls
{
    /// <summary>
    /// 插入的本地图片
    /// </summary>
    public class LocalImage
    {
        /// <summary>
        /// 待上传的图片数据
        /// </summary>
        public UploadedImageData UploadedImageData { get; set; }
    }
}
