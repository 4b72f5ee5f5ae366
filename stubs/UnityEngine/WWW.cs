// Stand-in for the engine's WWW: there is no network, so a request is done at once with an error and no data.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class WWW
    {
        private static readonly byte[] _noBytes = new byte[0];

        public WWW(string url)
        {
            this.url = url;
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
        }

        public string url { get; }

        public Dictionary<string, string> responseHeaders
        {
            get { return new Dictionary<string, string>(); }
        }

        public bool isDone
        {
            get { return true; }
        }

        public string error
        {
            get { return "Cannot connect to destination host"; }
        }

        public string text
        {
            get { return string.Empty; }
        }

        public byte[] bytes
        {
            get { return _noBytes; }
        }

        public void Dispose()
        {
        }
    }
}
