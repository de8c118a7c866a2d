// Stand-in for VistaDB 3 (commercial embedded database): VistaDB.Diagnostic.VistaDBException.
// Errors nest: Message is the chain of level messages from the innermost out, each starting with
// "\r\nError <id>: ". Ids used here: 115 wrong password (always inside 116), 116 cannot open database,
// 100 the file is no database of this stand-in.
using System;

namespace VistaDB.Diagnostic
{
    [Serializable]
    public class VistaDBException : Exception
    {
        private readonly int m_ErrorId;
        private readonly string m_LevelMessage;

        public VistaDBException(int errorId, string text, Exception inner)
            : base(Compose(errorId, text, inner), inner)
        {
            m_ErrorId = errorId;
            m_LevelMessage = string.Format("Error {0}: {1}", errorId, text);
        }

        public int ErrorId { get { return m_ErrorId; } }

        /// <summary>The message of this level alone ("Error 116: ...").</summary>
        public string LevelMessage { get { return m_LevelMessage; } }

        private static string Compose(int errorId, string text, Exception inner)
        {
            string prefix = inner is VistaDBException ? inner.Message : string.Empty;
            return prefix + string.Format("\r\nError {0}: {1}", errorId, text);
        }
    }
}
