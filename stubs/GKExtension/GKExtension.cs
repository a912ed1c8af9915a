// Stand-in for GKExtension, the peer-to-peer plugin (a session between two devices over Bluetooth
// or Wi-Fi) through which two games play against each other, which no package registry serves.
// The devices' part is played by TCP between two games on this machine: a server listens on the
// loopback address and announces itself with a small file (its port) in a folder under the system
// temp dir; browsing games list that folder. Each message is framed: a 4-byte little-endian
// length, then its bytes.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

/// <summary>
/// One session between two games. A server advertises itself (StartServer), hears a requester
/// (ConnectionRequested) and accepts or denies it; a client browses the servers (StartBrowsing:
/// PeerAvailable, PeerUnavailable) and asks one to connect (ConnectToServer: ServerConnected once
/// accepted, else ServerConnectionFailed). Once accepted, SendData reaches the other side's
/// DataReceived, in order. A session that ends raises ServerSessionLost or ClientSessionLost; a
/// requester or server that leaves before the answer raises ClientDisconnected or
/// ServerDisconnected. Disconnect ends everything and withdraws the announcement.
///
/// Network threads only queue the events; they are raised on the main thread, one a frame, by the
/// Update of a hidden object kept across scenes, created on first use. One a frame, because a
/// scene load that a handler asks for happens after the frame: the next event then reaches the
/// next scene's handlers, not the old scene's.
///
/// Setting: the environment variable GKEXTENSION_ADDRESS is the address servers listen on and
/// clients connect to; 127.0.0.1, this machine, by default.
/// </summary>
public static class GKExtension
{
    // Server side.
    public static event Action<string> ConnectionRequested;
    public static event Action<string> ClientConnected;
    public static event Action<string> ClientDisconnected;
    public static event Action<string> ClientConnectionFailed;
    public static event Action ServerSessionLost;
    // Client side.
    public static event Action<string> PeerAvailable;
    public static event Action<string> PeerUnavailable;
    public static event Action<string> ServerConnected;
    public static event Action<string> ServerDisconnected;
    public static event Action<string> ServerConnectionFailed;
    public static event Action ClientSessionLost;
    // Both sides.
    public static event Action<byte[]> DataReceived;

    private const int MaxMessage = 1 << 20;
    private static readonly string Folder = Path.Combine(Path.GetTempPath(), "gkextension");
    private static readonly string LocalID = Environment.MachineName + "-" + Environment.ProcessId;

    private sealed class Link
    {
        public string id;
        public bool server;
        public TcpClient tcp;
        public NetworkStream stream;
    }

    private static readonly object sync = new object();
    private static readonly Queue<Action> events = new Queue<Action>();
    // Disconnect and every new start step it; a thread of an older generation raises nothing.
    private static int generation;
    private static TcpListener listener;
    private static string advertFile;
    private static Link pending;
    private static Link session;
    private static readonly Dictionary<string, int> servers = new Dictionary<string, int>();
    private static GKExtensionPump pump;

    private static IPAddress Address
    {
        get
        {
            string address = Environment.GetEnvironmentVariable("GKEXTENSION_ADDRESS");
            return IPAddress.Parse(String.IsNullOrEmpty(address) ? "127.0.0.1" : address);
        }
    }

    /// <summary>
    /// Listens and announces this game as a server until Disconnect. One requester is heard at a
    /// time, and none while a session is on: the others are refused.
    /// </summary>
    public static void StartServer()
    {
        Disconnect();
        EnsurePump();
        lock (sync)
        {
            int gen = generation;
            TcpListener l = listener = new TcpListener(Address, 0);
            l.Start();
            Directory.CreateDirectory(Folder);
            advertFile = Path.Combine(Folder, LocalID + ".peer");
            File.WriteAllText(advertFile, ((IPEndPoint)l.LocalEndpoint).Port + " " + Environment.ProcessId);
            Run(() => {
                while (true)
                {
                    TcpClient tcp;
                    try { tcp = l.AcceptTcpClient(); }
                    catch (Exception) { return; }
                    Run(() => HearRequester(tcp, gen));
                }
            });
        }
    }

    private static void HearRequester(TcpClient tcp, int gen)
    {
        Link link = Open(tcp, true);
        byte[] hello = ReadFrame(link.stream);
        if (hello == null)
        {
            tcp.Close();
            return;
        }
        link.id = Encoding.UTF8.GetString(hello);
        lock (sync)
        {
            if (gen != generation || pending != null || session != null)
            {
                Write(link, new byte[] { 0 });
                tcp.Close();
                return;
            }
            pending = link;
            events.Enqueue(() => ConnectionRequested?.Invoke(link.id));
        }
        ReadLoop(link, gen);
    }

    public static void AcceptConnectionRequest(string peerID)
    {
        lock (sync)
        {
            Link link = pending;
            if (link == null || link.id != peerID)
            {
                return;
            }
            pending = null;
            if (Write(link, new byte[] { 1 }))
            {
                session = link;
                events.Enqueue(() => ClientConnected?.Invoke(peerID));
            }
            else
            {
                link.tcp.Close();
                events.Enqueue(() => ClientConnectionFailed?.Invoke(peerID));
            }
        }
    }

    public static void DenyConnectionRequest(string peerID)
    {
        lock (sync)
        {
            Link link = pending;
            if (link == null || link.id != peerID)
            {
                return;
            }
            pending = null;
            Write(link, new byte[] { 0 });
            link.tcp.Close();
        }
    }

    /// <summary>
    /// Lists the announced servers four times a second until Disconnect or a session starts.
    /// </summary>
    public static void StartBrowsing()
    {
        Disconnect();
        EnsurePump();
        int gen = generation;
        Run(() => {
            while (true)
            {
                Dictionary<string, int> found = ListServers();
                lock (sync)
                {
                    if (gen != generation || session != null)
                    {
                        return;
                    }
                    foreach (KeyValuePair<string, int> server in found)
                    {
                        if (!servers.ContainsKey(server.Key))
                        {
                            events.Enqueue(() => PeerAvailable?.Invoke(server.Key));
                        }
                        servers[server.Key] = server.Value;
                    }
                    foreach (string id in new List<string>(servers.Keys))
                    {
                        if (!found.ContainsKey(id))
                        {
                            servers.Remove(id);
                            events.Enqueue(() => PeerUnavailable?.Invoke(id));
                        }
                    }
                }
                Thread.Sleep(250);
            }
        });
    }

    /// <summary>
    /// Announcement files name the server and hold its port and process id; a file whose process
    /// is gone is deleted.
    /// </summary>
    private static Dictionary<string, int> ListServers()
    {
        Dictionary<string, int> found = new Dictionary<string, int>();
        if (!Directory.Exists(Folder))
        {
            return found;
        }
        foreach (string file in Directory.GetFiles(Folder, "*.peer"))
        {
            try
            {
                string[] fields = File.ReadAllText(file).Split(' ');
                if (Alive(Int32.Parse(fields[1])))
                {
                    found[Path.GetFileNameWithoutExtension(file)] = Int32.Parse(fields[0]);
                }
                else
                {
                    File.Delete(file);
                }
            }
            catch (Exception)
            {
                // Being written or removed: seen on a later look.
            }
        }
        return found;
    }

    private static bool Alive(int pid)
    {
        try
        {
            using (System.Diagnostics.Process process = System.Diagnostics.Process.GetProcessById(pid))
            {
                return !process.HasExited;
            }
        }
        catch (ArgumentException)
        {
            return false;
        }
    }

    /// <summary>
    /// Asks a browsed server to connect; it answers once its player accepts or denies.
    /// </summary>
    public static void ConnectToServer(string peerID)
    {
        EnsurePump();
        int gen, port;
        lock (sync)
        {
            gen = generation;
            if (!servers.TryGetValue(peerID, out port))
            {
                events.Enqueue(() => ServerConnectionFailed?.Invoke(peerID));
                return;
            }
        }
        Run(() => {
            Link link;
            try
            {
                TcpClient tcp = new TcpClient();
                tcp.Connect(Address, port);
                link = Open(tcp, false);
                link.id = peerID;
            }
            catch (Exception)
            {
                lock (sync)
                {
                    if (gen == generation)
                    {
                        events.Enqueue(() => ServerConnectionFailed?.Invoke(peerID));
                    }
                }
                return;
            }
            lock (sync)
            {
                if (gen != generation)
                {
                    link.tcp.Close();
                    return;
                }
                pending = link;
            }
            bool sent = Write(link, Encoding.UTF8.GetBytes(LocalID));
            byte[] answer = sent ? ReadFrame(link.stream) : null;
            lock (sync)
            {
                if (gen != generation || pending != link)
                {
                    link.tcp.Close();
                    return;
                }
                pending = null;
                if (answer == null)
                {
                    link.tcp.Close();
                    events.Enqueue(() => ServerDisconnected?.Invoke(peerID));
                    return;
                }
                if (answer.Length != 1 || answer[0] != 1)
                {
                    link.tcp.Close();
                    events.Enqueue(() => ServerConnectionFailed?.Invoke(peerID));
                    return;
                }
                session = link;
                events.Enqueue(() => ServerConnected?.Invoke(peerID));
            }
            ReadLoop(link, gen);
        });
    }

    /// <summary>
    /// Sends to the other side of the session; without a session it is dropped.
    /// </summary>
    public static void SendData(byte[] data)
    {
        Link link;
        lock (sync)
        {
            link = session;
        }
        if (link != null && !Write(link, data))
        {
            link.tcp.Close();
        }
    }

    /// <summary>
    /// Ends the session, the server or the browsing, whichever is on; events not yet raised are
    /// dropped. The other side of a session hears it as its session lost.
    /// </summary>
    public static void Disconnect()
    {
        Link[] links;
        TcpListener l;
        string file;
        lock (sync)
        {
            generation++;
            events.Clear();
            servers.Clear();
            links = new Link[] { pending, session };
            pending = session = null;
            l = listener;
            listener = null;
            file = advertFile;
            advertFile = null;
        }
        if (l != null)
        {
            l.Stop();
        }
        foreach (Link link in links)
        {
            if (link != null)
            {
                link.tcp.Close();
            }
        }
        if (file != null && File.Exists(file))
        {
            File.Delete(file);
        }
    }

    /// <summary>
    /// Raises the oldest queued event; the pump calls it once a frame.
    /// </summary>
    internal static void RaiseNext()
    {
        Action raise;
        lock (sync)
        {
            if (events.Count == 0)
            {
                return;
            }
            raise = events.Dequeue();
        }
        raise();
    }

    private static void EnsurePump()
    {
        if (pump == null)
        {
            GameObject go = new GameObject("GKExtension");
            UnityEngine.Object.DontDestroyOnLoad(go);
            pump = go.AddComponent<GKExtensionPump>();
        }
    }

    private static void Run(ThreadStart start)
    {
        new Thread(start) { IsBackground = true, Name = "GKExtension" }.Start();
    }

    private static Link Open(TcpClient tcp, bool server)
    {
        tcp.NoDelay = true;
        return new Link { tcp = tcp, server = server, stream = tcp.GetStream() };
    }

    /// <summary>
    /// Reads the link's messages until it closes, then reports the end of a session (or of a
    /// request still waiting for its answer) unless this side ended it.
    /// </summary>
    private static void ReadLoop(Link link, int gen)
    {
        byte[] data;
        while ((data = ReadFrame(link.stream)) != null)
        {
            byte[] message = data;
            lock (sync)
            {
                if (gen == generation && session == link)
                {
                    events.Enqueue(() => DataReceived?.Invoke(message));
                }
            }
        }
        link.tcp.Close();
        lock (sync)
        {
            if (gen != generation)
            {
                return;
            }
            if (session == link)
            {
                session = null;
                events.Enqueue(link.server ? (Action)(() => ServerSessionLost?.Invoke()) : () => ClientSessionLost?.Invoke());
            }
            else if (pending == link)
            {
                pending = null;
                events.Enqueue(() => ClientDisconnected?.Invoke(link.id));
            }
        }
    }

    private static bool Write(Link link, byte[] data)
    {
        byte[] length = new byte[4];
        BinaryPrimitives.WriteInt32LittleEndian(length, data.Length);
        try
        {
            lock (link)
            {
                link.stream.Write(length, 0, 4);
                link.stream.Write(data, 0, data.Length);
            }
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// One message, or null when the link closed or broke.
    /// </summary>
    private static byte[] ReadFrame(NetworkStream stream)
    {
        try
        {
            byte[] length = new byte[4];
            stream.ReadExactly(length, 0, 4);
            int count = BinaryPrimitives.ReadInt32LittleEndian(length);
            if (count < 0 || count > MaxMessage)
            {
                return null;
            }
            byte[] data = new byte[count];
            stream.ReadExactly(data, 0, count);
            return data;
        }
        catch (Exception)
        {
            return null;
        }
    }
}

/// <summary>
/// The hidden object's script: raises GKExtension's queued events on the main thread, and ends
/// the session when the application quits or the object goes (only an engine reset destroys it).
/// </summary>
internal sealed class GKExtensionPump : MonoBehaviour
{
    private void Update()
    {
        GKExtension.RaiseNext();
    }

    private void OnApplicationQuit()
    {
        GKExtension.Disconnect();
    }

    private void OnDestroy()
    {
        GKExtension.Disconnect();
    }
}
