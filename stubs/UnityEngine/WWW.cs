// Stand-in for Unity's WWW: a real HTTP GET through HttpClient, which honours the http_proxy
// setting. It completes before the frame goes on, so game time does not outrun it. text is empty
// and error is set when the request fails, as the game expects.
using System;
using System.Net;
using System.Net.Http;

namespace UnityEngine {

public class WWW : CustomYieldInstruction {
	readonly System.Threading.Tasks.Task<string> request;

	/// <summary>
	/// The request is made at once, through the proxy that http_proxy names at that moment, so the
	/// game's yield on it ends the next frame.
	/// </summary>
	public WWW(string url) {
		string proxy = Environment.GetEnvironmentVariable("http_proxy");
		HttpClientHandler handler = new HttpClientHandler();
		if (!string.IsNullOrEmpty(proxy)) { handler.Proxy = new WebProxy(proxy); }
		using HttpClient client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) };
		request = client.GetStringAsync(url);
		try { request.Wait(); } catch (AggregateException) { }
	}

	public bool isDone { get { return request.IsCompleted; } }
	public override bool keepWaiting { get { return !isDone; } }
	public string text { get { return request.IsCompletedSuccessfully ? request.Result : ""; } }
	public string error {
		get { return request.IsFaulted ? request.Exception.InnerException.Message : request.IsCanceled ? "Request timed out" : null; }
	}
}

}
