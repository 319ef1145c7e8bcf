/*
 * Loads the playback panel with its own PlaybackViewModel and turns the close button into a Close
 * event, leaving it to the host to hide or remove the panel.
 */
using System;
using System.Windows;
using Privovex.BroadcastRoom.ViewModels;

namespace Privovex.BroadcastRoom.Views
{
    /// <summary>
    /// 录制的回放文件：播放到直播间、停止、删除
    /// </summary>
    public partial class PlaybackPanelControl
    {
        public PlaybackPanelControl()
        {
            InitializeComponent();
            DataContext = new PlaybackViewModel();
        }

        public event EventHandler Close;

        private void CloseButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Copying to a local keeps the null check and the call on the same delegate, even if
            // handlers change in between.
            var handler = Close;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
