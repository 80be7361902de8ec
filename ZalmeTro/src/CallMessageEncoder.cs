/*
 * Wraps the message encoding element of a WCF binding so that every incoming message passes
 * through Encoder before the service sees it. The of method copies a binding into a CustomBinding
 * and swaps its encoding element for a CallEncodingBindingElement that holds the original. Clone,
 * MessageVersion and GetProperty pass straight through to that original.
 * CreateMessageEncoderFactory builds a Factory around the inner factory's encoder. The resulting
 * Encoder forwards writing and content-type checks unchanged, reads each message in full, and
 * turns any read failure into a bodiless message of the same version.
 */
using System;
using System.IO;
using System.ServiceModel.Channels;

namespace ZalmeTro
{
    /// <summary>
    /// Mono only: Mono's web encoder throws on an empty body on the listener's pool thread, which
    /// ends the process, and its dispatcher answers a malformed one with an empty success. This
    /// encoder reads the whole body at once and takes one it cannot read as a message without
    /// body: the call fails in the service and the caller gets an error answer, as on Windows.
    /// </summary>
    class CallEncodingBindingElement : MessageEncodingBindingElement
    {
        /// <summary>
        /// The encoding element taken from the wrapped binding; the version, cloning, properties
        /// and the encoder itself all come from it.
        /// </summary>
        private MessageEncodingBindingElement inner;

        public static Binding of(Binding binding)
        {
            CustomBinding custom = new CustomBinding(binding);
            // The binding must contain an encoding element: with none, encoding is null, IndexOf
            // returns -1 and the indexer below throws.
            MessageEncodingBindingElement encoding = custom.Elements.Find<MessageEncodingBindingElement>();
            // Replacing at the same index keeps the element's place in the stack, so the transport
            // and the other elements stay in their order.
            custom.Elements[custom.Elements.IndexOf(encoding)] = new CallEncodingBindingElement(encoding);
            return custom;
        }

        CallEncodingBindingElement(MessageEncodingBindingElement inner)
        {
            this.inner = inner;
        }

        public override MessageVersion MessageVersion
        {
            get { return inner.MessageVersion; }
            set { inner.MessageVersion = value; }
        }

        public override BindingElement Clone()
        {
            // The inner element is cloned as well, so the clone and the original each hold their
            // own inner element.
            return new CallEncodingBindingElement((MessageEncodingBindingElement)inner.Clone());
        }

        public override T GetProperty<T>(BindingContext context)
        {
            return inner.GetProperty<T>(context);
        }

        public override IChannelListener<TChannel> BuildChannelListener<TChannel>(BindingContext context)
        {
            // Putting this element into the binding parameters is how the transport below finds
            // the encoding element while it builds its listener, so it takes its encoder from this
            // wrapper.
            context.BindingParameters.Add(this);
            return context.BuildInnerChannelListener<TChannel>();
        }

        public override MessageEncoderFactory CreateMessageEncoderFactory()
        {
            // The inner factory is asked for its encoder once, here; Factory then hands out the
            // same wrapped Encoder on every request.
            return new Factory(inner.CreateMessageEncoderFactory().Encoder);
        }

        class Factory : MessageEncoderFactory
        {
            private MessageEncoder encoder;

            public Factory(MessageEncoder inner)
            {
                encoder = new Encoder(inner);
            }

            public override MessageEncoder Encoder { get { return encoder; } }
            public override MessageVersion MessageVersion { get { return encoder.MessageVersion; } }
        }

        class Encoder : MessageEncoder
        {
            private MessageEncoder inner;

            public Encoder(MessageEncoder inner)
            {
                this.inner = inner;
            }

            public override string ContentType { get { return inner.ContentType; } }
            public override string MediaType { get { return inner.MediaType; } }
            public override MessageVersion MessageVersion { get { return inner.MessageVersion; } }

            public override bool IsContentTypeSupported(string contentType)
            {
                return inner.IsContentTypeSupported(contentType);
            }

            public override Message ReadMessage(ArraySegment<byte> buffer, BufferManager bufferManager, string contentType)
            {
                // The buffered overload goes through the stream overload so that both share the
                // catch below; int.MaxValue sets no limit on header size.
                return ReadMessage(new MemoryStream(buffer.Array, buffer.Offset, buffer.Count), int.MaxValue, contentType);
            }

            public override Message ReadMessage(Stream stream, int maxSizeOfHeaders, string contentType)
            {
                try
                {
                    // CreateBufferedCopy reads the whole body now, so a malformed or empty body
                    // throws here, inside the try, rather than later while the dispatcher reads
                    // it; the message passed on is a fresh copy made from that buffer.
                    return inner.ReadMessage(stream, maxSizeOfHeaders, contentType).CreateBufferedCopy(int.MaxValue).CreateMessage();
                }
                catch (Exception)
                {
                    // Any exception from reading is replaced by a message with the encoder's
                    // version and a null body, so the failure reaches the service as a call it
                    // cannot serve.
                    return Message.CreateMessage(MessageVersion, null);
                }
            }

            public override void WriteMessage(Message message, Stream stream)
            {
                // Both write overloads leave writing to the inner encoder untouched.
                inner.WriteMessage(message, stream);
            }

            public override ArraySegment<byte> WriteMessage(Message message, int maxMessageSize, BufferManager bufferManager, int messageOffset)
            {
                return inner.WriteMessage(message, maxMessageSize, bufferManager, messageOffset);
            }
        }
    }
}
