/*
 * Provides a line-based IRC connection. The constructor opens the TCP connection at once and wraps
 * its single network stream in a writer and a reader that share the Windows-1252 encoding. Each
 * written line ends in CRLF and is sent immediately. ReadMessage reads one line and passes it to
 * NoxMessage.Parse. Dispose closes the writer, then the reader, then the socket.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace MelreRel.Query.Irc.Protocol
{
    public class IrcClient : IDisposable
    {
        /// <summary>
        /// Taking codepage 1252 from CodePagesEncodingProvider works even where
        /// Encoding.GetEncoding(1252) alone is not available. NoxMessage326 also uses this encoding
        /// to turn topic text into bytes.
        /// </summary>
        public static readonly Encoding DataEncoding = CodePagesEncodingProvider.Instance.GetEncoding(1252);

        private TcpClient tcp;
        private StreamWriter writer;
        private StreamReader reader;

        public IrcClient(string host, int port)
        {
            tcp = new TcpClient(host, port);

            var ns = tcp.GetStream();
            writer = new StreamWriter(ns, DataEncoding);
            reader = new StreamReader(ns, DataEncoding);

            // IRC lines end in CRLF, whatever the platform's default line ending.
            writer.NewLine = "\r\n";
            // Without AutoFlush a command could sit in the buffer while ReadLine waits for the
            // reply to it.
            writer.AutoFlush = true;
        }

        public void WriteLine(string line)
        {
            writer.WriteLine(line);
        }

        public string ReadLine()
        {
            // Returns null once the server closes the stream.
            return reader.ReadLine();
        }

        public NoxMessage ReadMessage()
        {
            return NoxMessage.Parse(ReadLine());
        }

        public void Quit()
        {
            WriteLine("QUIT");
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the explicit Dispose path releases anything. The finalizer path passes false and
        /// touches no managed objects, since those may already have been finalized.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (writer != null)
                {
                    writer.Dispose();
                    writer = null;
                }

                if (reader != null)
                {
                    reader.Dispose();
                    reader = null;
                }

                if (tcp != null)
                {
                    tcp.Close();
                    tcp = null;
                }
            }
        }

        ~IrcClient()
        {
            Dispose(false);
        }

        #endregion
    }
}
