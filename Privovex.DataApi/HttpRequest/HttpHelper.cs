/*
 * Turns an asynchronous form POST into a blocking call. It builds the CMDId, JSon, Token and MD5
 * fields, starts HttpSocket.PostAsync, and waits on a ManualResetEvent until the callback stores
 * either the response text or an exception. The overload without an address posts to
 * ApiDefines.SysVersionConfig with the shared Token; the other overload posts to a given address
 * with an empty token. Each failure is rethrown as a plain Exception that carries only the
 * original message.
 */
using System;
using System.Collections.Specialized;
using System.IO;


namespace Privovex.DataApi.HttpRequest
{
    #region Helper 类

    public static class HttpHelper
    {
        /// <summary>
        /// Carries the posted fields into HttpSocket as callback state, and carries the response
        /// text or the error back out of the callback.
        /// </summary>
        public class Work
        {
            public int Id { get; set; }
            public NameValueCollection PostParameters { get; set; }
            public string ResponseData { get; set; }
            public Exception Exception { get; set; }
        }

        /// <summary>
        /// 服务器令牌
        /// </summary>
        public static String Token { private get; set; }

        /// <summary>
        /// Post请求方法
        /// </summary>
        /// <returns>响应值</returns>
        public static String PostData(int cmd, String json)
        {
            // SysVersionConfig must be set before this overload is used; a null or empty value
            // fails the empty-address check below.
            return PostAndReadResponse(ApiDefines.SysVersionConfig, cmd, json, Token, "");
        }

        public static string PostData(string serverAddress, int cmd, string json)
        {
            return PostAndReadResponse(serverAddress, cmd, json, "", "");
        }


        private static string PostAndReadResponse(string url, int cmd, string json, String token, String md5)
        {
            try
            {
                if (string.IsNullOrEmpty(url)) throw new Exception("服务器地址为空。");
                Work resultWork = new Work();
                NameValueCollection postParameters = new NameValueCollection
                {
                    {"CMDId", cmd.ToString()},
                    {"JSon", json},
                    {"Token", token},
                    {"MD5", md5}
                };
                using (var mre = new global::System.Threading.ManualResetEvent(false))
                {
                    // The callback runs on another thread, and mre.Set at its end releases the
                    // WaitOne below, so every path through the callback has to reach it.
                    HttpSocket.PostAsync(url, postParameters, callbackState =>
                    {
                        var work = (Work)callbackState.State;
                        if (callbackState.Exception != null)
                        {
                            // The exception-only callback state has no State object, so the error
                            // is kept on resultWork instead of on the cast work.
                            resultWork.Exception = callbackState.Exception;
                        }
                        else
                        {
                            try
                            {
                                using (var stream = callbackState.ResponseStream)
                                {
                                    using (var streamReader = new StreamReader(stream))
                                    {
                                        work.ResponseData = streamReader.ReadToEnd();
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                work.Exception = e;
                            }
                            resultWork = work;
                        }
                        mre.Set();
                    }, new Work { PostParameters = postParameters }, "application/x-www-form-urlencoded");
                    mre.WaitOne();
                }
                if (resultWork.Exception != null) throw resultWork.Exception;
                return resultWork.ResponseData;
            }
            catch (Exception ex)
            {
                // Only the message survives here: the original exception type and stack trace are
                // replaced by a new Exception.
                throw new Exception(ex.Message);
            }
        }
    }
    #endregion
}
