/*
 * Plain bag of public fields for a live request. Defaults are preset, so the string fields start
 * empty rather than null.
 */
namespace Privovex.Models
{
    public class LiveReqInfo
    {
        public int AnalystId;
        public int LiveId = 0;
        public long StartTime;
        public long EndTime;
        /// <summary>
        /// Paging starts at page index 1, with 10 items per page.
        /// </summary>
        public int PageSize = 10;
        public int PageIndex = 1;
        public string Title = "";
        public string Contents = "";
        public string SoundBase64 = "";
        public string ImgBase64 = "";
        /// <summary>
        /// An integer flag that defaults to 1.
        /// </summary>
        public int IsVideoLive = 1;
        public int duration = 180;
        public string description = "";
        public string speakerinfo = "";
        public string scheduleinfo = "";
        public int uiMode = 2;
        public string Tag = "";
    }
}
