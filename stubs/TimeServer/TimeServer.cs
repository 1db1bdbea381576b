// Stand-in for the web server Timekeeper asks for the time: a small HTTP server on 127.0.0.1 that
// answers a request whose path holds "time" with the current time in whole seconds since 1970,
// and anything else with 404. The game's request reaches it as a proxy: the host and the tests set
// http_proxy to Url, and HttpClient honours that setting.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

public sealed class TimeServer : IDisposable {
	readonly TcpListener listener;

	public string Url { get { return "http://127.0.0.1:" + Port + "/"; } }
	public int Port { get; }

	/// <summary>Listens on the given port, or on a free one.</summary>
	public TimeServer(int port = 0) {
		listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Port = ((IPEndPoint)listener.LocalEndpoint).Port;
		System.Threading.Tasks.Task.Run(Serve);
	}

	async System.Threading.Tasks.Task Serve() {
		while (true) {
			TcpClient client;
			try { client = await listener.AcceptTcpClientAsync(); } catch (Exception) { return; }
			using (client) {
				try {
					NetworkStream stream = client.GetStream();
					string requestLine = new StreamReader(stream, Encoding.ASCII).ReadLine() ?? "";
					string[] parts = requestLine.Split(' ');
					bool isTime = parts.Length > 1 && parts[1].Contains("time");
					string body = isTime ? ((long)(DateTime.UtcNow - DateTime.UnixEpoch).TotalSeconds).ToString() : "not found";
					string head = (isTime ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found") + "\r\nContent-Type: text/plain\r\nContent-Length: "
						+ body.Length + "\r\nConnection: close\r\n\r\n";
					byte[] bytes = Encoding.ASCII.GetBytes(head + body);
					await stream.WriteAsync(bytes, 0, bytes.Length);
				} catch (IOException) { }
			}
		}
	}

	public void Dispose() { listener.Stop(); }
}
