/*
 * Collects the messages from an import or export conversion in one private list and exposes them
 * for enumeration. Each single-message overload ends in the first AddMessage, so everything lands
 * in the same list in the order it was added. Failed is recomputed on every read, so it reflects
 * every message added so far.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport
{
    public class ConversionMessages : System.Collections.Generic.IEnumerable<ConversionMessage>
    {
        private System.Collections.Generic.List<ConversionMessage> mMessages;

        public bool Failed
        {
            // True once any message has kind Error; an empty list gives false.
            get { return mMessages.Any(m => ConversionMessageKind.Error == m.Kind); }
        }

        public ConversionMessages() { Initialize(); }

        private void Initialize()
        {
            mMessages = new List<ConversionMessage>();
        }

        public void AddMessage(ConversionMessage message)
        {
            mMessages.Add(message);
        }
        public void AddMessage(ConversionMessageKind kind, string location, string message)
        {
            // Both numeric arguments are passed as zero.
            AddMessage(new ConversionMessage(kind, 0, 0, location, message));
        }
        public void AddMessage(ConversionMessageKind kind, string message)
        {
            AddMessage(kind, string.Empty, message);
        }
        public void AddMessage(ConversionMessageKind kind, Exception ex)
        {
            // Only the exception's Message text is kept, and ex must not be null.
            AddMessage(kind, string.Empty, ex.Message);
        }
        public void AddMessages(IEnumerable<ConversionMessage> messages)
        {
            // Appends in the sequence's own order; a null sequence makes AddRange throw.
            mMessages.AddRange(messages);
        }

        public IEnumerator<ConversionMessage> GetEnumerator()
        {
            return mMessages.GetEnumerator();
        }

        /// <summary>
        /// Uses the same list enumerator as the generic version, so adding messages mid-enumeration
        /// makes it throw.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return mMessages.GetEnumerator();
        }
    }
}
