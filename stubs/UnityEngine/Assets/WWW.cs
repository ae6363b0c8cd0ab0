// Stand-in for UnityEngine.WWW (Unity engine): a real HTTP GET run in the background.
using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient();

        // Headless frames run faster than real time: each poll of a pending request gives the
        // network up to this much real time, so a game-time timeout still spans real time.
        const int PollWaitMs = 10;

        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        readonly Task task;
        byte[] data;
        string err;

        public WWW(string url)
        {
            this.url = url;
            task = Task.Run(async () =>
            {
                try
                {
                    using (var response = await client.GetAsync(url, cancel.Token))
                    {
                        data = await response.Content.ReadAsByteArrayAsync(cancel.Token);
                        if (!response.IsSuccessStatusCode)
                        {
                            err = (int)response.StatusCode + " " + response.ReasonPhrase;
                        }
                    }
                }
                catch (Exception e)
                {
                    err = e.Message;
                }
            });
        }

        public string url { get; private set; }

        public bool isDone
        {
            get { return task.IsCompleted || task.Wait(PollWaitMs); }
        }

        public string error
        {
            get { return isDone ? err : null; }
        }

        public byte[] bytes
        {
            get { return isDone && data != null ? data : new byte[0]; }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        public void Dispose()
        {
            cancel.Cancel();
        }
    }
}
