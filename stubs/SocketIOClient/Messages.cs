// Stand-in for the socket.io 0.9 client library (SocketIOClient.Messages): frames "type:ackId:endpoint:data".
namespace SocketIOClient.Messages
{
    public enum SocketIOMessageTypes { Disconnect = 0, Connect = 1, Heartbeat = 2, Message = 3, JSONMessage = 4, Event = 5, ACK = 6, Error = 7, Noop = 8 }

    public interface IMessage
    {
        SocketIOMessageTypes MessageType { get; }
        string RawMessage { get; }
        int? AckId { get; }
        string Endpoint { get; }
        string MessageText { get; }
        string Event { get; }
        string Encoded { get; }
    }

    public class Message : IMessage
    {
        public static readonly char[] SPLITCHARS = { ':' };

        public SocketIOMessageTypes MessageType { get; protected set; }
        public string RawMessage { get; protected set; }
        public int? AckId { get; set; }
        public string Endpoint { get; set; }
        public string MessageText { get; set; }
        public virtual string Event { get { return null; } }

        // A message with no data ends after the endpoint ("2::" is a heartbeat).
        public string Encoded
        {
            get
            {
                string s = (int)MessageType + ":" + AckId + ":" + Endpoint;
                return MessageText == null ? s : s + ":" + MessageText;
            }
        }

        public static Message Deserialize(string rawMessage)
        {
            var parts = rawMessage.Split(SPLITCHARS, 4);
            int type, ack;
            int.TryParse(parts[0], out type);
            if (type == (int)SocketIOMessageTypes.Message) return TextMessage.Deserialize(rawMessage);
            if (type == (int)SocketIOMessageTypes.Noop) return NoopMessage.Deserialize(rawMessage);
            // JSON (4) and event (5) frames become a plain Message here, so Event stays null and
            // MessageText holds the raw data; the library builds a JSONMessage or EventMessage,
            // whose Event gives the event name.
            var m = new Message { MessageType = (SocketIOMessageTypes)type, RawMessage = rawMessage };
            if (parts.Length > 1 && int.TryParse(parts[1].TrimEnd('+'), out ack)) m.AckId = ack;
            m.Endpoint = parts.Length > 2 ? parts[2] : "";
            m.MessageText = parts.Length > 3 ? parts[3] : null;
            return m;
        }
    }
}
