/*
 * Runs a local HttpListener that answers every request with the body and status the test sets. It
 * points ApiDefines.SysVersionConfig at that listener so GenericApi helpers and HttpSocket post
 * there. The constructor starts listening before a test runs, and Dispose closes the listener,
 * which makes the pending EndGetContext throw; OnContext then returns without re-arming. The tests
 * check how each helper turns the envelope's Code and Des, and an item's flag, into results or
 * exceptions.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Specialized;
using System.Net;
using System.Text;
using Privovex.DataApi;
using Privovex.DataApi.HttpRequest;
using Privovex.Models.Other;
using PrivovexServer;
using Xunit;

namespace Privovex.Tests
{
    /// <summary>
    /// GenericApi 对信封的判断：每次请求都回答给定的文本
    /// </summary>
    public class GenericApiTests : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        /// <summary>
        /// Each test sets answer and status before making requests, and OnContext reads them on a
        /// listener thread.
        /// </summary>
        private string answer;
        private int status = 200;

        public GenericApiTests()
        {
            var url = "http://127.0.0.1:" + ApiServer.FreePort() + "/";
            listener.Prefixes.Add(url);
            listener.Start();
            listener.BeginGetContext(OnContext, null);
            // SysVersionConfig is static, so every test instance redirects the client's API
            // address to its own listener.
            ApiDefines.SysVersionConfig = url;
        }

        private void OnContext(IAsyncResult ar)
        {
            HttpListenerContext context;
            // The next accept is armed before this request is answered, so requests keep being
            // served. Once the listener is closed, the exception ends the chain.
            try { context = listener.EndGetContext(ar); listener.BeginGetContext(OnContext, null); }
            catch (Exception) { return; }
            context.Response.StatusCode = status;
            var bytes = Encoding.UTF8.GetBytes(answer);
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        public void Dispose()
        {
            listener.Close();
        }

        [Fact]
        public void NonSuccessCodeThrowsWithDesFromEveryHelper()
        {
            // A Code other than 0 makes every helper throw with Des as the message.
            answer = "{\"Code\":3,\"Des\":\"服务器忙\",\"Data\":[]}";
            var query = new IdInfo();
            int total;

            Assert.Equal("服务器忙", Assert.Throws<Exception>(() => GenericApi.RequestData(1, query)).Message);
            Assert.Equal("服务器忙", Assert.Throws<Exception>(() => GenericApi.GetResponse<IdInfo, IdInfo>(1, query)).Message);
            Assert.Equal("服务器忙", Assert.Throws<Exception>(() => GenericApi.GetResponseWithTotal<IdInfo, IdInfo>(1, query, out total)).Message);
            Assert.Equal("服务器忙", Assert.Throws<Exception>(() => GenericApi.ResponseWithDetails(1, query)).Message);
        }

        [Fact]
        public void NegativeFlagThrowsOnlyFromResponseWithDetails()
        {
            // Code 0 with an item whose flag is -1. Only ResponseWithDetails turns the negative
            // flag into an exception; GetResponseWithDetails returns the item for the caller to
            // inspect.
            answer = "{\"Code\":0,\"Des\":\"\",\"Data\":[{\"flag\":-1,\"des\":\"余额不足\",\"details\":[]}]}";

            Assert.Equal("余额不足", Assert.Throws<Exception>(() => GenericApi.ResponseWithDetails(1, new IdInfo())).Message);
            var details = GenericApi.GetResponseWithDetails<IdInfo, IdInfo>(1, new IdInfo());
            Assert.Equal(-1, details.Flag);
            Assert.Equal("余额不足", details.Description);

            answer = "{\"Code\":0,\"Des\":\"\",\"Data\":[]}";
            // With an empty Data array, GetResponseWithDetails yields null.
            Assert.Null(GenericApi.GetResponseWithDetails<IdInfo, IdInfo>(1, new IdInfo()));
        }

        [Fact]
        public void APostTaskThatFailsToConnectOrGetsAnErrorStatusTellsItsCallback()
        {
            answer = "";
            // The body is empty and the status is 500. The first URL has nothing listening and the
            // second is this listener, and both must reach the callback with a WebException within
            // ten seconds.
            status = 500;
            foreach (var url in new[] { "http://127.0.0.1:" + ApiServer.FreePort() + "/", ApiDefines.SysVersionConfig })
            {
                // A fresh collection for each URL keeps one case's error from satisfying the other
                // case.
                var errors = new BlockingCollection<Exception>();
                HttpSocket.PostAsyncTask(url, new NameValueCollection { { "CMDId", "1" } }, state => errors.Add(state.Exception));
                Exception error;
                Assert.True(errors.TryTake(out error, 10000), url);
                Assert.IsType<WebException>(error);
            }
        }
    }
}
