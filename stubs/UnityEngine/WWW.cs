// Stand-in for Unity's UnityEngine.WWW and WWWForm: a real HTTP request through the framework's HttpClient, started
// when the WWW is made (a POST of the form's fields, url-encoded, when a form is given, else a GET). `yield return www`
// waits until it is done (WWW is a CustomYieldInstruction). On success error is null; on an HTTP failure it reads like
// Unity's ("404 Not Found"), on a network failure it is the exception's message.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }
    }

    public class WWW : CustomYieldInstruction
    {
        private static readonly HttpClient client = new HttpClient();

        private volatile bool m_Done;
        private byte[] m_Bytes = new byte[0];
        private string m_Error;

        public WWW(string url, WWWForm form)
        {
            Task.Run(() => Fetch(url, form));
        }

        public string error => m_Done ? m_Error : null;

        public string text => m_Done ? Encoding.UTF8.GetString(m_Bytes) : "";

        public override bool keepWaiting => !m_Done;

        private async Task Fetch(string url, WWWForm form)
        {
            try
            {
                HttpResponseMessage response = form != null
                    ? await client.PostAsync(url, new FormUrlEncodedContent(form.fields))
                    : await client.GetAsync(url);
                m_Bytes = await response.Content.ReadAsByteArrayAsync();
                if (!response.IsSuccessStatusCode)
                {
                    m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                m_Error = (e.InnerException ?? e).Message;
            }
            m_Done = true;
        }
    }
}
