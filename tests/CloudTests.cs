// Cloud book update: the main menu's BBCloudDownload against a bookstore folder (file://) or a loopback server.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class CloudTests
{
	/// <summary>Opens the main menu (booting from scene 0, or loading it) with the host pointed at this bookstore.</summary>
	static BBCloudDownload Menu(string bookstore, bool boot = true)
	{
		Environment.SetEnvironmentVariable("GAMEBOOK_BOOKSTORE", bookstore);
		try { if (boot) TestGame.Boot(); else TestGame.Load("mainMenu"); }
		finally { Environment.SetEnvironmentVariable("GAMEBOOK_BOOKSTORE", null); }
		return Object.FindObjectOfType(typeof(BBCloudDownload)) as BBCloudDownload;
	}

	[Fact]
	public void NewerManifestDownloadsTheBookThatANewGameReadsAndTheSameManifestIsNotFetchedAgain()
	{
		string dir = TestGame.Fresh();
		string store = Path.Combine(dir, "store") + "/";
		Directory.CreateDirectory(store + "books/sample");
		string book = (Resources.Load("GAML/sample") as TextAsset).text.Replace("Before You Set Out", "Second Edition");
		File.WriteAllText(store + "books/sample/manifest.txt", "2_sample_en");
		File.WriteAllText(store + "books/sample/2_sample_en", book);

		Menu("file://" + store + "books/");
		Assert.Contains("cloudStatus: The book is up to date.", TestGame.Commands("show"));
		Assert.Equal(book, File.ReadAllText(Path.Combine(dir, "sample_external.txt")));
		Assert.Equal("2_sample_en", File.ReadAllText(Path.Combine(dir, "sample_manifest.txt")));
		Assert.Contains("Second Edition", TestGame.Commands("scene newGame", "show"));

		// A second fetch of the book would now fail and say so.
		File.Delete(store + "books/sample/2_sample_en");
		Menu("file://" + store + "books/", false);
		string again = TestGame.Commands("show");
		Assert.DoesNotContain("cloudStatus", again);
		Assert.DoesNotContain("popup:", again);
		Assert.Empty(Engine.errors);
	}

	[Theory]
	[InlineData(null, "2_sample_en", 1, true)]
	[InlineData("2_sample_en", "2_sample_en", 1, false)]
	[InlineData(null, "1_sample_en", 1, false)]
	public void ABookIsFetchedOnlyForANewManifestAboveTheBaseVersion(string saved, string manifest, int baseVersion, bool fetch)
	{
		string dir = TestGame.Fresh();
		BBCloudDownload cloud = Menu("file://" + dir + "/none/", false);
		CloudConfigSet set = cloud.bookConfigSets[0];
		set.baseVersion = baseVersion;
		if (saved != null) File.WriteAllText(Path.Combine(dir, "sample_manifest.txt"), saved);
		Assert.Equal(fetch, cloud.needToLoadBookWithManifest(manifest, set));
	}

	static int ClosedPort()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	[Fact]
	public void WithTheServerDownTheStatusSaysWhatFailed()
	{
		TestGame.Fresh();
		int port = ClosedPort();
		Menu("http://127.0.0.1:" + port + "/books/");
		Assert.Contains("cloudStatus: ERROR Could not load mainfest file: http://127.0.0.1:" + port + "/books/sample/manifest.txt", TestGame.Commands("show"));
	}

	[Fact]
	public void CancelHidesTheBarAndTheBookIsNotSaved()
	{
		string dir = TestGame.Fresh();
		// The first request of a process is slow (the HTTP stack loads): made here, it does not eat the watchdog's time.
		WWW warmUp = new WWW("http://127.0.0.1:" + ClosedPort() + "/");
		while (!warmUp.isDone) Thread.Sleep(10);
		TcpListener server = new TcpListener(IPAddress.Loopback, 0);
		server.Start();
		ManualResetEventSlim release = new ManualResetEventSlim();
		Task.Run(() => Serve(server, release));
		try
		{
			// The manifest comes after a quarter of a second of real time: the watchdog must still be waiting.
			BBCloudDownload cloud = Menu("http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port + "/books/");
			for (int i = 0; i < 100 && !cloud.progressBar.activeSelf; i++) TestGame.Run(0.1f);
			Assert.Contains("popup: " + BBConfigManager.instance.stringForKey("update popup"), TestGame.Commands("show"));
			Assert.True(cloud.progressBar.activeSelf && cloud.bigBlackThing.activeSelf);

			string cancelled = TestGame.Commands("tap popupButton0", "show");
			release.Set();
			TestGame.Run(1);
			Assert.DoesNotContain("popup:", cancelled);
			Assert.False(cloud.progressBar.activeSelf || cloud.bigBlackThing.activeSelf);
			Assert.False(File.Exists(Path.Combine(dir, "sample_external.txt")));
		}
		finally { release.Set(); server.Stop(); }
	}

	/// <summary>Answers the manifest after a quarter of a second, and sends a book's first bytes, the rest once released.</summary>
	static void Serve(TcpListener server, ManualResetEventSlim release)
	{
		try
		{
			while (true)
			{
				using TcpClient client = server.AcceptTcpClient();
				NetworkStream s = client.GetStream();
				StreamReader reader = new StreamReader(s);
				string request = reader.ReadLine();
				while (reader.ReadLine()?.Length > 0) { }
				bool manifest = request.Contains("manifest.txt");
				byte[] body = Encoding.UTF8.GetBytes(manifest ? "2_slow" : "{\"map\": {}, \"meta\": []}");
				if (manifest) Thread.Sleep(250);
				s.Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n"));
				s.Write(body, 0, 4);
				s.Flush();
				if (!manifest) release.Wait();
				s.Write(body, 4, body.Length - 4);
			}
		}
		catch (Exception) { }
	}
}
