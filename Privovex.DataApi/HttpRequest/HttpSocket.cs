/*
 * Performs HTTP GET and form-encoded POST requests, using the HttpWebRequest Begin/End pattern or,
 * in the Task variants, Task.FromAsync, and reports the outcome to a callback supplied by the
 * caller. For a POST, the parameters are encoded to UTF-8 bytes, the request stream is opened and
 * written, and then the response is requested. HttpWebRequestAsyncState carries the request, body
 * bytes, callback and caller state between these steps. The callback receives an
 * HttpWebRequestCallbackState holding either the open response stream or an exception, and the
 * response is closed once it returns.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace Privovex.DataApi.HttpRequest
{
    public static class HttpSocket
    {
        static HttpWebRequest CreateHttpWebRequest(string url, string httpMethod, string contentType)
        {
            var httpWebRequest = (HttpWebRequest)HttpWebRequest.Create(url);
            httpWebRequest.ContentType = contentType;
            httpWebRequest.Method = httpMethod;
            return httpWebRequest;
        }

        /// <summary>
        /// Encodes the parameters as URL-encoded key=value pairs joined by '&amp;'. For example,
        /// CMDId=116008 with an empty Token becomes "CMDId=116008&amp;Token=". Null or empty input
        /// gives a zero-length body.
        /// </summary>
        static byte[] GetRequestBytes(NameValueCollection postParameters)
        {
            if (postParameters == null || postParameters.Count == 0)
                return new byte[0];
            var stringBuilder = new StringBuilder();
            foreach (var key in postParameters.AllKeys)
            {
                stringBuilder.Append(WebUtility.UrlEncode(key) + "=" + WebUtility.UrlEncode(postParameters[key]) + "&");
            }
            // Drops the trailing '&'; because the empty case has already returned above, at least
            // one character is present.
            stringBuilder.Length -= 1;
            return Encoding.UTF8.GetBytes(stringBuilder.ToString());
        }

        static void BeginGetRequestStreamCallback(IAsyncResult asyncResult)
        {
            Stream requestStream = null;
            HttpWebRequestAsyncState httpWebRequestAsyncState = null;
            try
            {
                httpWebRequestAsyncState = (HttpWebRequestAsyncState)asyncResult.AsyncState;
                // Writes the whole body in one call; PostAsync set ContentLength to this byte
                // count, so the two must agree.
                requestStream = httpWebRequestAsyncState.HttpWebRequest.EndGetRequestStream(asyncResult);
                requestStream.Write(httpWebRequestAsyncState.RequestBytes, 0, httpWebRequestAsyncState.RequestBytes.Length);
                requestStream.Close();

                // A fresh state object goes to the response step without RequestBytes, since that
                // step needs only the request, the callback and the caller state.
                httpWebRequestAsyncState.HttpWebRequest.BeginGetResponse(BeginGetResponseCallback, new HttpWebRequestAsyncState
                {
                    HttpWebRequest = httpWebRequestAsyncState.HttpWebRequest,
                    ResponseCallback = httpWebRequestAsyncState.ResponseCallback,
                    State = httpWebRequestAsyncState.State
                });
            }
            catch (Exception e)
            {
                // Errors go to the callback when the state was recovered; if the cast itself
                // failed there is no callback to reach, so the exception is rethrown from this
                // callback.
                if (httpWebRequestAsyncState != null)
                    httpWebRequestAsyncState.ResponseCallback(new HttpWebRequestCallbackState(e));
                else
                    throw;
            }
            finally
            {
                // Closing again after the Close above is allowed, and it covers the path where
                // Write threw.
                if (requestStream != null)
                    requestStream.Close();
            }
        }

        static void BeginGetResponseCallback(IAsyncResult asyncResult)
        {
            WebResponse webResponse = null;
            Stream responseStream = null;
            HttpWebRequestAsyncState httpWebRequestAsyncState = null;
            try
            {
                httpWebRequestAsyncState = (HttpWebRequestAsyncState)asyncResult.AsyncState;
                webResponse = httpWebRequestAsyncState.HttpWebRequest.EndGetResponse(asyncResult);
                responseStream = webResponse.GetResponseStream();

                // The callback receives the open stream and must read it before returning, because
                // the stream and the response are closed right after.
                var httpWebRequestCallbackState = new HttpWebRequestCallbackState(responseStream, httpWebRequestAsyncState.State);
                httpWebRequestAsyncState.ResponseCallback(httpWebRequestCallbackState);

                responseStream.Close();
                // Nulling these references keeps the finally block from closing them a second
                // time.
                responseStream = null;
                webResponse.Close();
                webResponse = null;
            }
            catch (Exception e)
            {
                // An exception thrown by ResponseCallback itself also lands here, so the callback
                // is then invoked a second time with that exception.
                if (httpWebRequestAsyncState != null)
                    httpWebRequestAsyncState.ResponseCallback(new HttpWebRequestCallbackState(e));
                else
                    throw;
            }
            finally
            {
                if (responseStream != null)
                    responseStream.Close();
                if (webResponse != null)
                    webResponse.Close();
            }
        }

        /// <summary>
        /// Reads the stream to its end as text; disposing the reader also closes the stream.
        /// </summary>
        public static string GetResponseText(Stream responseStream)
        {
            using (var streamReader = new StreamReader(responseStream))
            {
                return streamReader.ReadToEnd();
            }
        }

        public static void PostAsync(string url, NameValueCollection postParameters,
            Action<HttpWebRequestCallbackState> responseCallback,
            object state = null, string contentType = "application/x-www-form-urlencoded")
        {
            //创建WebRequest
            var httpWebRequest = CreateHttpWebRequest(url, "POST", contentType);
            //开始异步调用
            var requestBytes = GetRequestBytes(postParameters);
            // ContentLength has to be set before BeginGetRequestStream, because HttpWebRequest
            // refuses changes once the request stream has been obtained.
            httpWebRequest.ContentLength = requestBytes.Length;
            httpWebRequest.BeginGetRequestStream(BeginGetRequestStreamCallback, new HttpWebRequestAsyncState
            {
                RequestBytes = requestBytes,
                HttpWebRequest = httpWebRequest,
                ResponseCallback = responseCallback,
                State = state
            });
        }

        public static void GetAsync(string url, Action<HttpWebRequestCallbackState> responseCallback,
            object state = null, string contentType = "application/x-www-form-urlencoded")
        {
            var httpWebRequest = CreateHttpWebRequest(url, "GET", contentType);
            // A GET sends no body, so it skips the request stream step and goes straight to the
            // response callback.
            httpWebRequest.BeginGetResponse(BeginGetResponseCallback, new HttpWebRequestAsyncState
            {
                HttpWebRequest = httpWebRequest,
                ResponseCallback = responseCallback,
                State = state
            });
        }

        public static void PostAsyncTask(string url, NameValueCollection postParameters,
            Action<HttpWebRequestCallbackState> responseCallback,
            object state = null, string contentType = "application/x-www-form-urlencoded")
        {
            var httpWebRequest = CreateHttpWebRequest(url, "POST", contentType);
            var requestBytes = GetRequestBytes(postParameters);
            httpWebRequest.ContentLength = requestBytes.Length;

            var httpWebRequestAsyncState = new HttpWebRequestAsyncState
            {
                RequestBytes = requestBytes,
                HttpWebRequest = httpWebRequest,
                ResponseCallback = responseCallback,
                State = state
            };

            // Trace for a failed connection: this FromAsync task faults, and task.Result throws in
            // the next continuation, which faults. The following continuation faults on
            // task.Result the same way. The OnlyOnFaulted continuation at the end then reports the
            // first inner exception after flattening.
            Task.Factory.FromAsync<Stream>(httpWebRequest.BeginGetRequestStream,
                httpWebRequest.EndGetRequestStream, httpWebRequestAsyncState, TaskCreationOptions.None)
                .ContinueWith(task =>
                {
                    var requestAsyncState = (HttpWebRequestAsyncState)task.AsyncState;
                    using (var stream = task.Result)
                    {
                        stream.Write(requestAsyncState.RequestBytes, 0, requestAsyncState.RequestBytes.Length);
                    }
                    return requestAsyncState;
                })
                .ContinueWith(task =>
                {
                    var requestAsyncState = task.Result;
                    var request = requestAsyncState.HttpWebRequest;
                    // This response task is started but not returned, so its errors never reach
                    // the OnlyOnFaulted continuation; the catch inside it handles them instead.
                    Task.Factory.FromAsync<WebResponse>(request.BeginGetResponse, request.EndGetResponse, requestAsyncState, TaskCreationOptions.None)
                        .ContinueWith(task2 =>
                        {
                            WebResponse webResponse = null;
                            Stream responseStream = null;
                            try
                            {
                                var httpWebRequestAsyncState = (HttpWebRequestAsyncState)task2.AsyncState;
                                webResponse = task2.Result;
                                responseStream = webResponse.GetResponseStream();
                                responseCallback(new HttpWebRequestCallbackState(responseStream, httpWebRequestAsyncState));
                            }
                            catch (AggregateException e)
                            {
                                // An error status or a broken connection reaches the caller
                                // through the callback, as in PostAsync.
                                responseCallback(new HttpWebRequestCallbackState(e.Flatten().InnerException));
                            }
                            finally
                            {
                                if (responseStream != null)
                                    responseStream.Close();
                                if (webResponse != null)
                                    webResponse.Close();
                            }
                        });
                })
                // A failure while connecting or sending the body goes to the callback too.
                .ContinueWith(task => responseCallback(new HttpWebRequestCallbackState(task.Exception.Flatten().InnerException)), TaskContinuationOptions.OnlyOnFaulted);

        }

        public static void GetAsyncTask(string url, Action<HttpWebRequestCallbackState> responseCallback, object state = null, string contentType = "application/x-www-form-urlencoded")
        {
            var httpWebRequest = CreateHttpWebRequest(url, "GET", contentType);

            // FromAsync is given null state, so the caller's state reaches the callback through
            // the closure instead.
            Task.Factory.FromAsync<WebResponse>(httpWebRequest.BeginGetResponse, httpWebRequest.EndGetResponse, null)
                .ContinueWith(task =>
                {
                    WebResponse webResponse = task.Result;
                    var responseStream = webResponse.GetResponseStream();
                    responseCallback(new HttpWebRequestCallbackState(webResponse.GetResponseStream(), state));
                    responseStream.Close();
                    webResponse.Close();
                });
        }
    }

    /// <summary>
    /// Internal object passed as AsyncState between the Begin and End steps; RequestBytes is set
    /// only for the request-stream step.
    /// </summary>
    internal class HttpWebRequestAsyncState
    {
        public byte[] RequestBytes { get; set; }
        public HttpWebRequest HttpWebRequest { get; set; }
        public Action<HttpWebRequestCallbackState> ResponseCallback { get; set; }
        public object State { get; set; }
    }

    /// <summary>
    /// Result handed to callers. The stream constructor marks success, while the exception
    /// constructor leaves ResponseStream and State null, so callers test Exception first, as
    /// HttpHelper does.
    /// </summary>
    public class HttpWebRequestCallbackState
    {
        public HttpWebRequestCallbackState(Stream responseStream, object state)
        {
            ResponseStream = responseStream;
            State = state;
        }

        public HttpWebRequestCallbackState(Exception exception)
        {
            Exception = exception;
        }

        public Stream ResponseStream { get; private set; }
        public Exception Exception { get; private set; }
        public object State { get; set; }
    }
}
