// Stand-in replacement for SocketIOClient.Messages (of the SocketIO4Net socket.io client): IMessage, the message
// that an On handler gets, whose Json.args holds the event's arguments (a SimpleJson.JsonObject for each JSON object).
namespace SocketIOClient.Messages
{
	public interface IMessage
	{
		JsonEncodedEventMessage Json { get; }
	}

	public class JsonEncodedEventMessage
	{
		public object[] args { get; set; }
	}

	class EventMessage : IMessage
	{
		public JsonEncodedEventMessage Json { get; private set; }

		public EventMessage(object[] args)
		{
			Json = new JsonEncodedEventMessage();
			Json.args = args;
		}
	}
}
