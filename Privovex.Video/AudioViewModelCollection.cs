/*
 * Builds a bindable list with one view model for each given audio device, kept in the order the
 * sequence yields them.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using Accord.DirectSound;

namespace Privovex.Video
{
	/// <summary>
	/// 音频设备ViewModel集合
	/// </summary>
	public class AudioViewModelCollection : BindingList<AudioCaptureDeviceViewModel>
	{
		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="devices"></param>
		public AudioViewModelCollection(IEnumerable<AudioDeviceInfo> devices)
		{
			// A null sequence throws before anything is added; an empty sequence gives an empty
			// list.
			if (devices == null)
			{
				throw new ArgumentNullException("devices");
			}
			foreach (var device in devices)
			{
				this.Add(new AudioCaptureDeviceViewModel { DeviceInfo = device });
			}
		}
	}
}
