using System;
using System.Buffers.Binary;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Game.Tests {
	/// <summary>
	/// The game creates a server; the test is the other game's client, speaking the peer stand-in's
	/// loopback protocol itself (its announcement file, length-prefixed messages, a hello with the
	/// client's name answered by one byte, 1 for accepted).
	/// </summary>
	public class TwoPlayerTests : GameTest {
		[Fact]
		public void TheServersChoiceReachesTheClientBothLevelsStartAndPauseGoesBothWays() {
			Load(1);
			Run("wait 0.1", "tap BTWiFiTwoPlayers", "tap CreateServer");
			string advert = Path.Combine(Path.GetTempPath(), "gkextension", Environment.MachineName + "-" + Environment.ProcessId + ".peer");
			int port = int.Parse(File.ReadAllText(advert).Split(' ')[0]);

			using TcpClient client = new TcpClient("127.0.0.1", port);
			NetworkStream stream = client.GetStream();
			stream.ReadTimeout = 5000;
			Send(stream, Encoding.UTF8.GetBytes("TestClient"));
			RunUntil(() => GameObject.Find("Accept") != null);
			Run("tap Accept");
			Assert.Equal(new byte[] { 1 }, Receive(stream));

			RunUntil(() => GameObject.Find("BTWiFiChapterSelectBoard") != null);
			Run("tap Chapter0", "tap Easy");
			// BrodcastData: difficulty Easy, scene 3 (France for two players), finished level 0.
			Assert.Equal(new byte[] { 0, 0, 0, 0, 3, 0, 0, 0, 0, 0, 0, 0 }, Receive(stream));

			RunUntil(() => Application.loadedLevel == 3);
			Assert.Equal(new byte[] { 1 }, Receive(stream));       // the level is ready
			Send(stream, new byte[] { 1 });                         // and so is the client's
			RunUntil(() => GameObject.Find("Pause") != null);       // both started
			Assert.Equal(new byte[] { 1 }, Receive(stream));       // the answer to the client's ready
			Assert.Equal(GameGUI.GameState.Play, GameGUI.Instance.gameState);

			Send(stream, BitConverter.GetBytes(3));                 // the client pauses
			RunUntil(() => GameGUI.Instance.gameState == GameGUI.GameState.Pause);
			Run("wait 1");                                          // the popup grows

			Run("tap Resume");                                      // the server resumes both
			Assert.Equal(GameGUI.GameState.Play, GameGUI.Instance.gameState);
			Assert.Equal(3, BitConverter.ToInt32(Receive(stream), 0));

			// A note the client catches takes the server's advantage down; the server's misses go
			// to the client as opcode 1, which puts the client's bar up by the same step.
			float before = GameGUI.Instance.advantagePercent;
			Send(stream, BitConverter.GetBytes(0));
			RunUntil(() => GameGUI.Instance.advantagePercent < before);
			Run("wait 10");
			int opcode;
			do {
				opcode = BitConverter.ToInt32(Receive(stream), 0);
			} while (opcode == 0);
			Assert.Equal(1, opcode);
		}

		/// <summary>
		/// Runs frames until the condition holds, giving the stand-in's threads time between them.
		/// </summary>
		private static void RunUntil(Func<bool> condition) {
			for (int i = 0; i < 200 && !condition(); i++) {
				Thread.Sleep(10);
				Run("wait 0.05");
			}
			Assert.True(condition());
		}

		private static void Send(NetworkStream stream, byte[] data) {
			byte[] length = new byte[4];
			BinaryPrimitives.WriteInt32LittleEndian(length, data.Length);
			stream.Write(length);
			stream.Write(data);
		}

		private static byte[] Receive(NetworkStream stream) {
			byte[] length = new byte[4];
			stream.ReadExactly(length);
			byte[] data = new byte[BinaryPrimitives.ReadInt32LittleEndian(length)];
			stream.ReadExactly(data);
			return data;
		}
	}
}
