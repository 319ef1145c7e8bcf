/*
 * Static application settings, including the local cache path.
 */
using System;
using System.IO;

namespace Privovex.DataHub.General
{
    public class GeneralData
    {
        /// <summary>
        ///     地址栏的标题
        /// </summary>
        public static string CompanyName = "示例软件有限公司";

        public static string ApplicationDirectory = "Privovex";

        public static int MaxImageWidth = 1024;

        /// <summary>
        /// Computed once when the class initializes, as LocalApplicationData, then
        /// ApplicationDirectory, then CacheFolder; changing ApplicationDirectory later does not
        /// move it.
        /// </summary>
        public static string CacheFolder =
            Path.Combine(Path.Combine(Environment.GetFolderPath
                    (Environment.SpecialFolder.LocalApplicationData),
                ApplicationDirectory), "CacheFolder");
    }
}
