// Stand-in for the Unity engine: WWW does real HTTP (System.Net.Http) and file:// reads, polled by the frame loop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// A request started in the constructor and run on a task; isDone turns true when it has finished.
	/// No body is a GET, a body (form data or bytes) a POST. error is set on a transport failure or a
	/// status of 400 and above ("404 Not Found").
	/// </summary>
	public class WWW : CustomYieldInstruction, IDisposable
	{
		// Cookies are not kept here: the caller sends them in its headers, as in Unity.
		static readonly HttpClient s_client = new HttpClient(new HttpClientHandler { UseCookies = false }) { Timeout = Timeout.InfiniteTimeSpan };

		readonly CancellationTokenSource m_cancel = new CancellationTokenSource();
		volatile bool m_done;
		long m_received, m_length = -1;
		byte[] m_bytes;
		string m_error;
		AssetBundle m_assetBundle;
		Dictionary<string, string> m_responseHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		public WWW(string url) : this(url, (byte[])null, null) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			Dictionary<string, string> h = headers == null ? null : new Dictionary<string, string>(headers);
			Engine.TrackIO(Task.Run(() => Run(postData, h)));
		}

		/// <summary>No cache here: the bundle is downloaded each time.</summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		public string url { get; private set; }
		public bool isDone { get { return m_done; } }
		public override bool keepWaiting { get { return !isDone; } }
		public string error { get { return m_done ? m_error : null; } }
		public byte[] bytes { get { return m_done && m_bytes != null ? m_bytes : new byte[0]; } }

		/// <summary>The body as UTF-8 (a byte-order mark names another encoding).</summary>
		public string text
		{
			get {
				using (StreamReader reader = new StreamReader(new MemoryStream(bytes), Encoding.UTF8, true)) {
					return reader.ReadToEnd();
				}
			}
		}

		/// <summary>The bundle the bytes make, made once (see AssetBundle.LoadFromMemory).</summary>
		public AssetBundle assetBundle
		{
			get {
				if ((object)m_assetBundle == null && m_done) m_assetBundle = AssetBundle.LoadFromMemory(bytes);
				return m_assetBundle;
			}
		}

		/// <summary>A new texture of the image's size each time; 8x8 when the bytes are no PNG or JPEG, as in Unity.</summary>
		public Texture2D texture
		{
			get {
				Texture2D t = new Texture2D(2, 2);
				if (!t.LoadImage(bytes)) t.Resize(8, 8);
				return t;
			}
		}

		/// <summary>Keys as the server sent them, looked up without regard to case ("SET-COOKIE" finds "Set-Cookie"); "STATUS" holds the status line.</summary>
		public Dictionary<string, string> responseHeaders { get { return m_done ? m_responseHeaders : new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase); } }

		public float progress
		{
			get {
				if (m_done) return 1f;
				long length = Interlocked.Read(ref m_length);
				return length > 0 ? Math.Min(1f, (float)Interlocked.Read(ref m_received) / length) : 0f;
			}
		}

		/// <summary>Stops the request if it still runs.</summary>
		public void Dispose()
		{
			if (!m_done) m_cancel.Cancel();
		}

		async Task Run(byte[] postData, Dictionary<string, string> headers)
		{
			try {
				if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) {
					ReadFile();
					return;
				}
				using (HttpRequestMessage request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url)) {
					if (postData != null) {
						request.Content = new ByteArrayContent(postData);
						request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
					}
					if (headers != null) {
						foreach (KeyValuePair<string, string> h in headers) {
							if (h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase)) {
								if (request.Content == null) continue;
								request.Content.Headers.Remove(h.Key);
								request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
							} else {
								request.Headers.TryAddWithoutValidation(h.Key, h.Value);
							}
						}
					}
					using (HttpResponseMessage response = await s_client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, m_cancel.Token)) {
						Dictionary<string, string> received = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
						received["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
						foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers) received[h.Key] = string.Join(", ", h.Value);
						foreach (KeyValuePair<string, IEnumerable<string>> h in response.Content.Headers) received[h.Key] = string.Join(", ", h.Value);
						m_responseHeaders = received;
						Interlocked.Exchange(ref m_length, response.Content.Headers.ContentLength ?? -1);
						MemoryStream body = new MemoryStream();
						using (Stream stream = await response.Content.ReadAsStreamAsync(m_cancel.Token)) {
							byte[] chunk = new byte[81920];
							int n;
							while ((n = await stream.ReadAsync(chunk, 0, chunk.Length, m_cancel.Token)) > 0) {
								body.Write(chunk, 0, n);
								Interlocked.Add(ref m_received, n);
							}
						}
						m_bytes = body.ToArray();
						if ((int)response.StatusCode >= 400) m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			} catch (OperationCanceledException) when (m_cancel.IsCancellationRequested) {
				m_error = "Request aborted";
			} catch (Exception e) {
				m_error = e.Message;
			} finally {
				m_done = true;
			}
		}

		void ReadFile()
		{
			string path;
			try { path = new Uri(url).LocalPath; } catch (UriFormatException) { path = url.Substring("file://".Length); }
			if (File.Exists(path)) m_bytes = File.ReadAllBytes(path);
			else m_error = "Couldn't open file " + path;
		}
	}

	/// <summary>
	/// Fields to post: url-encoded, or multipart/form-data once binary data is added.
	/// </summary>
	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();
		readonly List<Tuple<string, byte[], string, string>> m_files = new List<Tuple<string, byte[], string, string>>();
		readonly string m_boundary = Guid.NewGuid().ToString("N");

		public void AddField(string fieldName, string value) { m_fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

		public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
		{
			m_files.Add(Tuple.Create(fieldName, contents, fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream"));
		}

		public Dictionary<string, string> headers
		{
			get {
				Dictionary<string, string> h = new Dictionary<string, string>();
				h["Content-Type"] = m_files.Count == 0 ? "application/x-www-form-urlencoded" : "multipart/form-data; boundary=\"" + m_boundary + "\"";
				return h;
			}
		}

		/// <summary>The encoded body; an empty array when nothing was added.</summary>
		public byte[] data
		{
			get {
				if (m_files.Count == 0) {
					StringBuilder sb = new StringBuilder();
					foreach (KeyValuePair<string, string> f in m_fields) {
						if (sb.Length > 0) sb.Append('&');
						sb.Append(WebUtility.UrlEncode(f.Key)).Append('=').Append(WebUtility.UrlEncode(f.Value));
					}
					return Encoding.UTF8.GetBytes(sb.ToString());
				}
				MemoryStream ms = new MemoryStream();
				Action<string> write = s => { byte[] b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); };
				foreach (KeyValuePair<string, string> f in m_fields) {
					write("--" + m_boundary + "\r\nContent-Type: text/plain; charset=\"utf-8\"\r\nContent-Disposition: form-data; name=\"" + f.Key + "\"\r\n\r\n" + f.Value + "\r\n");
				}
				foreach (Tuple<string, byte[], string, string> f in m_files) {
					write("--" + m_boundary + "\r\nContent-Type: " + f.Item4 + "\r\nContent-Disposition: form-data; name=\"" + f.Item1 + "\"; filename=\"" + f.Item3 + "\"\r\n\r\n");
					ms.Write(f.Item2, 0, f.Item2.Length);
					write("\r\n");
				}
				write("--" + m_boundary + "--\r\n");
				return ms.ToArray();
			}
		}
	}
}
