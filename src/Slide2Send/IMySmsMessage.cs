/*
 * Describes the read-only view of one SMS message and the two actions it supports: marking it read
 * and deleting it.
 */
using System;
using MAPIdotnet;

namespace Slide2Send
{
    public interface IMySmsMessage
    {
        Guid Id { get; }
        string Sender { get; }
        string ShortSubject { get; }

        string Subject { get; }

        DateTime Recieved { get; }

        IMAPIMessage Originalmessage { get; }

        bool Read { get; }
        bool Sentitem { get; }

        void SetRead(bool b);

        void Delete();


    }
}
