namespace Privovex.Video
{
	/// <summary>
	/// 捕获结果
	/// </summary>
	public class CaptureResult
	{
		/// <summary>
		/// 是否捕获成功
		/// </summary>
		public bool IsSuccess { get; set; }

		/// <summary>
		/// 捕获的视频路径
		/// </summary>
		public string OutputVideoFilePath { get; set; }

		/// <summary>
		/// 捕获的图像路径
		/// </summary>
		public string OutputVideoImgFilePath { get; set; }

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="isSucess"></param>
		public CaptureResult(bool isSucess)
		{
			IsSuccess = isSucess;
			// Paths start empty rather than null when no file path is supplied.
			OutputVideoFilePath = string.Empty;
			OutputVideoImgFilePath = string.Empty;
		}

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="isSucess"></param>
		/// <param name="videoPath"></param>
		/// <param name="imagePath"></param>
		public CaptureResult(bool isSucess, string videoPath, string imagePath)
		{
			IsSuccess = isSucess;
			// Paths are stored as given, without null or existence checks.
			OutputVideoFilePath = videoPath;
			OutputVideoImgFilePath = imagePath;
		}
	}
}
