/*
 * Lazily creates one shared log4net logger, named after this type, on the first GetInstance
 * access. Callers log through its Logger property.
 */
using log4net;

namespace Privovex.Log4net
{
    /// <summary>
    /// 全局日志记录器，其输出由程序配置文件中的log4net节决定
    /// </summary>
    public class Log4NetLogger
    {
        private static Log4NetLogger instance;

        private Log4NetLogger()
        {
            Logger = LogManager.GetLogger(typeof(Log4NetLogger));
        }

        public static Log4NetLogger GetInstance
        {
            get { return instance ?? (instance = new Log4NetLogger()); }
        }

        public ILog Logger { get; private set; }
    }
}
