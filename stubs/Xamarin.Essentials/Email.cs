// Stand-in for Xamarin.Essentials Email: a phone hands the message to its mail app, which this host
// has none of, so composing completes with the message kept as the app built it (the phone's screen
// tells of it).
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Email
    {
        static readonly ConcurrentQueue<EmailMessage> composed = new ConcurrentQueue<EmailMessage>();

        /// <summary>The messages handed to the mail app, oldest first.</summary>
        public static IReadOnlyCollection<EmailMessage> Composed => composed;

        public static Task ComposeAsync(EmailMessage message)
        {
            composed.Enqueue(message);
            return Task.CompletedTask;
        }
    }

    public class EmailMessage
    {
        public EmailMessage()
        {
        }

        public EmailMessage(string subject, string body, params string[] to)
        {
            Subject = subject;
            Body = body;
            To = new List<string>(to);
        }

        public string Subject { get; set; }
        public string Body { get; set; }
        public List<string> To { get; set; } = new List<string>();
        public List<EmailAttachment> Attachments { get; set; } = new List<EmailAttachment>();
    }

    public class EmailAttachment
    {
        public EmailAttachment(string fullPath, string contentType = null)
        {
            FullPath = fullPath;
            ContentType = contentType;
        }

        public string FullPath { get; }
        public string ContentType { get; }
    }
}
