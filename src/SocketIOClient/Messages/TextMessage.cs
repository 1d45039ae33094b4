/*
 * Builds plain text messages whose Event is always "message", and parses raw text into one.
 */
using System;

namespace SocketIOClient.Messages
{
    public class TextMessage : Message
    {
        private string eventName = "message";

        public TextMessage()
        {
            MessageType = SocketIOMessageTypes.Message;
        }

        public TextMessage(string textMessage)
        :this()
        {
            MessageText = textMessage;
        }

        public override string Event
        {
            get { return eventName; }
        }
        
        new public static TextMessage Deserialize(string rawMessage)
        {
            var message = new TextMessage();
            message.RawMessage = rawMessage;
            // Splits into at most four parts, so any separators after the third stay inside the
            // text. With fewer than four parts, the whole raw string becomes the text.
            var split = rawMessage.Split(Message.SPLITCHARS, 4);
            if (split.Length == 4)
            {
                int ackId;
                // A missing or non-numeric ack id leaves AckId as it was.
                if (int.TryParse(split[1], out ackId))
                {
                    message.AckId = ackId;
                }

                message.Endpoint = split[2];
                message.MessageText = split[3];
            }
            else
            {
                message.MessageText = rawMessage;
            }
            return message;
        }
    }
}
