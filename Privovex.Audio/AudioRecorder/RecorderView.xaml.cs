namespace Privovex.Audio.AudioRecorder
{
    /// <summary>
    /// 录音按钮，DataContext 为 RecorderViewModel
    /// </summary>
    public partial class RecorderView
    {
        public RecorderView()
        {
            InitializeComponent();
        }
    }
}
