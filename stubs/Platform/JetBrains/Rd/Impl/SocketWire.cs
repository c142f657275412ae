// Stand-in for the vendor platform's SocketWire: a wire over one TCP connection on the loopback
// interface. Each message is framed as its length (4 bytes), the id of the entity it is for
// (8 bytes) and its body. Messages sent while there is no connection wait for one; a client
// keeps trying to connect, and a server accepts again after a connection drops.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Serialization;

namespace JetBrains.Rd.Impl
{
  public static class SocketWire
  {
    public abstract class Base : IWire
    {
      protected readonly ILog Log;
      protected readonly Lifetime Lifetime;
      private readonly object myLock = new object();
      private readonly LinkedList<byte[]> mySendQueue = new LinkedList<byte[]>();
      private Socket mySocket;
      private bool mySending, myStopped;

      protected Base(string id, Lifetime lifetime, IScheduler scheduler)
      {
        Id = id;
        Lifetime = lifetime;
        Scheduler = scheduler;
        Log = JetBrains.Diagnostics.Log.GetLog("SocketWire." + id);
        new Thread(SenderProc) { Name = id + " Sender", IsBackground = true }.Start();
        lifetime.OnTermination(() =>
        {
          Socket socket;
          lock (myLock)
          {
            // Messages queued before the end still go out, for a second at most, while connected.
            var deadline = Environment.TickCount64 + 1000;
            while ((mySendQueue.Count > 0 || mySending) && mySocket != null && Environment.TickCount64 < deadline) Monitor.Wait(myLock, 50);
            myStopped = true;
            socket = mySocket;
            mySocket = null;
            Monitor.PulseAll(myLock);
          }
          CloseSocket(socket);
        });
      }

      public string Id { get; }
      public IScheduler Scheduler { get; }
      public MessageBroker MessageBroker { get; } = new MessageBroker();
      public IViewableProperty<bool> Connected { get; } = new ViewableProperty<bool>(false);

      /// <summary>Whether the other side answers; the stand-in wire sends no heartbeat, so it counts the other side alive while the connection is.</summary>
      public IViewableProperty<bool> HeartbeatAlive { get; } = new ViewableProperty<bool>(false);

      /// <summary>The framing of older protocol versions; the stand-in wire has one framing, which both sides use.</summary>
      public bool BackwardsCompatibleWireFormat { get; set; }

      private long myWrittenBytesCount, myReadBytesCount;

      /// <summary>The bytes sent and received over the wire so far.</summary>
      public long WrittenBytesCount => Interlocked.Read(ref myWrittenBytesCount);
      public long ReadBytesCount => Interlocked.Read(ref myReadBytesCount);

      public void Send(RdId id, Action<UnsafeWriter> writer)
      {
        var body = new UnsafeWriter();
        body.Write(0);
        body.Write(id.Value);
        writer(body);
        var frame = body.ToArray();
        BitConverter.TryWriteBytes(new Span<byte>(frame, 0, 4), frame.Length - 4);
        Interlocked.Add(ref myWrittenBytesCount, frame.Length);
        lock (myLock)
        {
          mySendQueue.AddLast(frame);
          Monitor.PulseAll(myLock);
        }
      }

      public void Advise(Lifetime lifetime, IRdWireable entity) => MessageBroker.AdviseOn(lifetime, entity);

      private void SenderProc()
      {
        while (true)
        {
          byte[] frame;
          Socket socket;
          lock (myLock)
          {
            while (!myStopped && (mySocket == null || mySendQueue.Count == 0)) Monitor.Wait(myLock, 500);
            if (myStopped) return;
            frame = mySendQueue.First!.Value;
            mySendQueue.RemoveFirst();
            socket = mySocket;
            mySending = true;
          }
          try
          {
            var sent = 0;
            while (sent < frame.Length) sent += socket.Send(frame, sent, frame.Length - sent, SocketFlags.None);
            lock (myLock)
            {
              mySending = false;
              Monitor.PulseAll(myLock);
            }
          }
          catch (Exception e)
          {
            Log.Verbose($"Send failed, the message waits for the next connection: {e.Message}");
            lock (myLock)
            {
              mySending = false;
              // A frame whose send failed goes back to the front of the queue and is sent again in
              // full on the next connection, with no acknowledgement from the other side to tell
              // what already arrived; the rd framework's own wire numbers each message and, after
              // a reconnect, resends only the ones the other side has not acknowledged.
              mySendQueue.AddFirst(frame);
              if (ReferenceEquals(mySocket, socket)) mySocket = null;
            }
            CloseSocket(socket);
          }
        }
      }

      /// <summary>Receives from the connected socket until it closes.</summary>
      protected void RunConnection(Socket socket)
      {
        socket.NoDelay = true;
        lock (myLock)
        {
          if (!Lifetime.IsAlive)
          {
            CloseSocket(socket);
            return;
          }
          mySocket = socket;
          Monitor.PulseAll(myLock);
        }
        HeartbeatAlive.Value = true;
        Connected.Value = true;
        try
        {
          var header = new byte[4];
          while (Lifetime.IsAlive)
          {
            if (!ReceiveExactly(socket, header)) break;
            var length = BitConverter.ToInt32(header, 0);
            var message = new byte[length];
            if (!ReceiveExactly(socket, message)) break;
            Interlocked.Add(ref myReadBytesCount, header.Length + length);
            var id = new RdId(BitConverter.ToInt64(message, 0));
            var body = new byte[length - 8];
            Buffer.BlockCopy(message, 8, body, 0, body.Length);
            MessageBroker.Dispatch(id, body);
          }
        }
        catch (Exception e) when (e is SocketException or ObjectDisposedException)
        {
          Log.Verbose($"Connection closed: {e.Message}");
        }
        finally
        {
          lock (myLock)
          {
            if (ReferenceEquals(mySocket, socket)) mySocket = null;
          }
          CloseSocket(socket);
          Connected.Value = false;
          HeartbeatAlive.Value = false;
        }
      }

      private static bool ReceiveExactly(Socket socket, byte[] buffer)
      {
        var received = 0;
        while (received < buffer.Length)
        {
          var count = socket.Receive(buffer, received, buffer.Length - received, SocketFlags.None);
          if (count == 0) return false;
          received += count;
        }
        return true;
      }

      public static void CloseSocket(Socket socket)
      {
        if (socket == null) return;
        try { socket.Shutdown(SocketShutdown.Both); } catch (Exception) { }
        socket.Close();
      }
    }

    public class Client : Base
    {
      public Client(Lifetime lifetime, IScheduler scheduler, int port, string optId = null)
        : this(lifetime, scheduler, new IPEndPoint(IPAddress.Loopback, port), optId) { }

      public Client(Lifetime lifetime, IScheduler scheduler, IPEndPoint endPoint, string optId = null)
        : base(optId ?? "ClientSocket", lifetime, scheduler)
      {
        new Thread(() =>
        {
          while (lifetime.IsAlive)
          {
            var socket = new Socket(endPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
            try
            {
              socket.Connect(endPoint);
            }
            catch (SocketException)
            {
              socket.Close();
              Thread.Sleep(100);
              continue;
            }
            Log.Verbose($"Connected to {endPoint}");
            RunConnection(socket);
          }
        }) { Name = Id + " Client", IsBackground = true }.Start();
      }
    }

    public class Server : Base
    {
      private readonly Socket myListener;

      // A server given a null end point listens on a free port, rather than sharing a null socket.
      [System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
      public Server(Lifetime lifetime, IScheduler scheduler, IPEndPoint endPoint = null, string optId = null)
        : base(optId ?? "ServerSocket", lifetime, scheduler)
      {
        endPoint ??= new IPEndPoint(IPAddress.Loopback, 0);
        myListener = new Socket(endPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
        myListener.Bind(endPoint);
        myListener.Listen(1);
        Port = ((IPEndPoint)myListener.LocalEndPoint!).Port;
        lifetime.OnTermination(() => myListener.Close());
        new Thread(() =>
        {
          while (lifetime.IsAlive)
          {
            Socket socket;
            try
            {
              socket = myListener.Accept();
            }
            catch (Exception e) when (e is SocketException or ObjectDisposedException)
            {
              return;
            }
            Log.Verbose($"Accepted a connection on port {Port}");
            RunConnection(socket);
          }
        }) { Name = Id + " Server", IsBackground = true }.Start();
      }

      public Server(Lifetime lifetime, IScheduler scheduler, int port, string optId = null)
        : this(lifetime, scheduler, new IPEndPoint(IPAddress.Loopback, port), optId) { }

      /// <summary>A server that accepts one connection on a listening socket that others share (and whose owner closes it).</summary>
      public Server(Lifetime lifetime, IScheduler scheduler, Socket serverSocket, string optId = null)
        : base(optId ?? "ServerSocket", lifetime, scheduler)
      {
        Port = ((IPEndPoint)serverSocket.LocalEndPoint!).Port;
        new Thread(() =>
        {
          Socket socket;
          try
          {
            socket = serverSocket.Accept();
          }
          catch (Exception e) when (e is SocketException or ObjectDisposedException)
          {
            return;
          }
          Log.Verbose($"Accepted a connection on port {Port}");
          RunConnection(socket);
        }) { Name = Id + " Server", IsBackground = true }.Start();
      }

      /// <summary>A socket listening on the end point (a free loopback port when none is given).</summary>
      public static Socket CreateServerSocket(IPEndPoint endPoint = null)
      {
        endPoint ??= new IPEndPoint(IPAddress.Loopback, 0);
        var socket = new Socket(endPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
        socket.Bind(endPoint);
        socket.Listen(16);
        return socket;
      }

      public int Port { get; }
    }

    /// <summary>The port a server wire listens on.</summary>
    public static int GetServerPort(this IWire wire) =>
      (wire as Server)?.Port ?? throw new ArgumentException($"{wire} is not a server socket wire");
  }
}
