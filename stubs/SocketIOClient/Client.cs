// Stand-in replacement for SocketIOClient (the SocketIO4Net socket.io client that AxisSocket calls):
// Client with Connect, On, Emit, Error, Close and Dispose, and IMessage (Messages.cs) whose Json.args
// holds the event's arguments as SimpleJson values. The socket.io work (protocol v4, EIO 4, websocket)
// is handed on to the NuGet package SocketIOClient, seen here only under the extern alias SocketIOClientPkg.
// Handlers run on the SynchronizationContext current when the Client was made (the frame loop), else at once.
extern alias SocketIOClientPkg;

using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using SocketIOClient.Messages;
using Pkg = SocketIOClientPkg::SocketIOClient;

namespace SocketIOClient
{
	public class ErrorEventArgs : EventArgs
	{
		public string Message { get; private set; }
		public Exception Exception { get; private set; }

		public ErrorEventArgs(string message, Exception exception)
		{
			Message = message;
			Exception = exception;
		}
	}

	public class Client : IDisposable
	{
		readonly string url;
		readonly Pkg.SocketIO socket;
		readonly SynchronizationContext context;
		readonly object gate = new object();
		// One handler an event name: On again with the same name replaces it, as in SocketIO4Net.
		readonly Dictionary<string, Action<IMessage>> handlers = new Dictionary<string, Action<IMessage>>();
		// Emits are chained behind the connection and each other, so they leave in order once connected.
		Task sendTail = Task.CompletedTask;
		bool connecting;
		volatile bool closed;

		public event EventHandler<ErrorEventArgs> Error;

		public Client(string url)
		{
			this.url = url;
			context = SynchronizationContext.Current;
			Pkg.SocketIOOptions options = new Pkg.SocketIOOptions();
			options.EIO = Common.EngineIO.V4;
			options.Transport = Common.TransportProtocol.WebSocket;
			options.Reconnection = false;
			socket = new Pkg.SocketIO(new Uri(url), options);
			socket.OnConnected += (sender, e) => Deliver("connect", new object[0]);
			socket.OnDisconnected += (sender, reason) => Deliver("disconnect", new object[] { reason });
			socket.OnError += (sender, message) => RaiseError(message, null);
			socket.OnAny((name, ctx) =>
			{
				// RawText is the socket.io event array: the name, then each argument.
				SimpleJson.JsonArray raw = (SimpleJson.JsonArray)SimpleJson.SimpleJson.DeserializeObject(ctx.RawText);
				raw.RemoveAt(0);
				Deliver(name, raw.ToArray());
				return Task.CompletedTask;
			});
		}

		// Starts connecting and returns at once; "connect" reaches its handler when connected,
		// a failure raises Error.
		public void Connect()
		{
			lock (gate)
			{
				if (closed || connecting || socket.Connected)
					return;
				connecting = true;
				Task connect = Task.Run(() => socket.ConnectAsync());
				sendTail = connect.ContinueWith(t =>
				{
					lock (gate)
						connecting = false;
					if (t.IsFaulted)
						RaiseError("Cannot connect to " + url, t.Exception.GetBaseException());
				}, TaskScheduler.Default);
			}
		}

		public void On(string eventName, Action<IMessage> action)
		{
			lock (gate)
				handlers[eventName] = action;
		}

		// The payload (a JsonObject, a string or any object with public fields) travels as the event's one argument.
		public void Emit(string eventName, object payload)
		{
			object[] args = { JsonDocument.Parse(SimpleJson.SimpleJson.SerializeObject(payload)).RootElement.Clone() };
			lock (gate)
			{
				sendTail = sendTail.ContinueWith(t => socket.Connected
					? socket.EmitAsync(eventName, args)
					: Task.FromException(new InvalidOperationException("Not connected")), TaskScheduler.Default)
					.Unwrap()
					.ContinueWith(t =>
					{
						if (t.IsFaulted)
							RaiseError("Cannot send " + eventName, t.Exception.GetBaseException());
					}, TaskScheduler.Default);
			}
		}

		// Closes the connection; no handler is called after this.
		public void Close()
		{
			lock (gate)
			{
				if (closed)
					return;
				closed = true;
				handlers.Clear();
				sendTail = sendTail.ContinueWith(t => socket.Connected ? socket.DisconnectAsync() : Task.CompletedTask, TaskScheduler.Default).Unwrap();
			}
		}

		public void Dispose()
		{
			Close();
			lock (gate)
				sendTail.ContinueWith(t => socket.Dispose(), TaskScheduler.Default);
		}

		void Deliver(string eventName, object[] args)
		{
			IMessage message = new EventMessage(args);
			Run(() =>
			{
				Action<IMessage> handler;
				lock (gate)
					handlers.TryGetValue(eventName, out handler);
				if (handler != null)
					handler(message);
			});
		}

		void RaiseError(string message, Exception exception)
		{
			ErrorEventArgs args = new ErrorEventArgs(message, exception);
			Run(() =>
			{
				EventHandler<ErrorEventArgs> error = Error;
				if (error != null)
					error(this, args);
			});
		}

		void Run(Action action)
		{
			if (closed)
				return;
			if (context == null)
			{
				action();
				return;
			}
			context.Post(state =>
			{
				if (!closed)
					action();
			}, null);
		}
	}
}
