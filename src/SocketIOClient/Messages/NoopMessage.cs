/*
 * A no-op Socket.IO message. Deserialize ignores the raw text and returns a fresh empty Noop
 * message.
 */
namespace SocketIOClient.Messages
{
    public class NoopMessage : Message
    {
        public NoopMessage()
        {
            MessageType = SocketIOMessageTypes.Noop;
        }

        new public static NoopMessage Deserialize(string rawMessage)
        {
            NoopMessage message = new NoopMessage();

            return message;
        }
    }
}
