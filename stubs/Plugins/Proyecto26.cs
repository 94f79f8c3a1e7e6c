// Stand-in for the Proyecto26 RestClient plug-in for Unity: it sends the request for real through
// HttpClient, and calls back later on the frame loop (a coroutine), never inside Request. A status
// outside 2xx, a failed connection or an exception thrown in the Then callback goes to Catch.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace Proyecto26
{
    public class RequestHelper
    {
        public string Uri;
        public string Method;
        public Dictionary<string, string> Headers;
        public string Body;
        /// <summary>In seconds.</summary>
        public int? Timeout;
    }

    public class ResponseHelper
    {
        public long StatusCode;
        public string Text;
    }

    public class Promise
    {
        Action<ResponseHelper> resolved;
        Action<Exception> rejected;

        public Promise Then(Action<ResponseHelper> onResolved)
        {
            // Only one handler is kept, so a second Then replaces the first, unlike the plug-in's
            // promises, which chain and run each Then in turn.
            resolved = onResolved;
            return this;
        }

        public Promise Catch(Action<Exception> onRejected)
        {
            rejected = onRejected;
            return this;
        }

        internal IEnumerator Settle(Task<ResponseHelper> task)
        {
            do yield return null; while (!task.IsCompleted);
            Exception error = null;
            if (!task.IsCompletedSuccessfully) error = task.Exception?.GetBaseException() ?? new TimeoutException("The request timed out");
            else if (task.Result.StatusCode < 200 || task.Result.StatusCode > 299) error = new Exception("HTTP " + task.Result.StatusCode + " " + task.Result.Text);
            else
            {
                try { resolved?.Invoke(task.Result); }
                catch (Exception e) { error = e; }
            }
            if (error != null) rejected?.Invoke(error);
        }
    }

    public static class RestClient
    {
        static readonly HttpClient client = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

        public static Promise Request(RequestHelper options)
        {
            var promise = new Promise();
            Engine.StartCoroutine(null, promise.Settle(Send(options)));
            return promise;
        }

        static async Task<ResponseHelper> Send(RequestHelper options)
        {
            using var request = new HttpRequestMessage(new HttpMethod(options.Method), options.Uri);
            foreach (KeyValuePair<string, string> header in options.Headers ?? new Dictionary<string, string>())
            {
                request.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }
            if (options.Body != null) request.Content = new StringContent(options.Body, Encoding.UTF8, "application/json");
            using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(options.Timeout ?? 100));
            using HttpResponseMessage response = await client.SendAsync(request, timeout.Token);
            return new ResponseHelper { StatusCode = (long)response.StatusCode, Text = await response.Content.ReadAsStringAsync() };
        }
    }
}
