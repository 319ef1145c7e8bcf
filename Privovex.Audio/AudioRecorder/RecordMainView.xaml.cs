/*
 * Code-behind that gives the recording area a new RecordMainViewViewModel as its DataContext.
 */
namespace Privovex.Audio.AudioRecorder
{
    /// <summary>
    /// 录音区，DataContext 为 RecordMainViewViewModel
    /// </summary>
    public partial class RecordMainView
    {
        public RecordMainView()
        {
            InitializeComponent();
            DataContext = new RecordMainViewViewModel();
        }
    }
}
