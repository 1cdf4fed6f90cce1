// Replaces MailBee.NET's Global (licence key: a licence check that accepts no key) and Logger (the
// IMAP session log, written by MailKit's ProtocolLogger to the file named).
using System;
using System.IO;

namespace MailBee;

/// <summary>Library-wide settings.</summary>
public static class Global
{
    /// <summary>Licence check: every key is refused, and none is kept.</summary>
    public static string LicenseKey
    {
        set { throw new ArgumentException("The license key is not valid.", nameof(LicenseKey)); }
    }
}

/// <summary>The log of a mail session; nothing is written until it is enabled and has a file name.</summary>
public class Logger
{
    private readonly object sync = new object();
    private FileStream file;

    internal Logger()
    {
    }

    public bool Enabled { get; set; }

    public string Filename { get; set; }

    /// <summary>When the file would grow past this many bytes it is started anew; 0 means no limit.</summary>
    public long MaxSize { get; set; }

    internal void Write(byte[] buffer, int offset, int count)
    {
        if (!Enabled || string.IsNullOrEmpty(Filename))
        {
            return;
        }
        lock (sync)
        {
            if (file == null || file.Name != Path.GetFullPath(Filename))
            {
                Close();
                file = new FileStream(Filename, FileMode.OpenOrCreate, FileAccess.Write, FileShare.Read);
                file.Seek(0, SeekOrigin.End);
            }
            if (MaxSize > 0 && file.Length + count > MaxSize)
            {
                file.SetLength(0);
            }
            file.Write(buffer, offset, count);
            file.Flush();
        }
    }

    internal void Close()
    {
        lock (sync)
        {
            file?.Dispose();
            file = null;
        }
    }

    /// <summary>The stream MailKit's protocol logger writes to; it hands every write to the logger.</summary>
    internal sealed class Sink : Stream
    {
        private readonly Logger logger;

        public Sink(Logger logger)
        {
            this.logger = logger;
        }

        public override bool CanRead => false;

        public override bool CanSeek => false;

        public override bool CanWrite => true;

        public override long Length => throw new NotSupportedException();

        public override long Position
        {
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            logger.Write(buffer, offset, count);
        }

        public override void Flush()
        {
        }

        public override int Read(byte[] buffer, int offset, int count) => throw new NotSupportedException();

        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();

        public override void SetLength(long value) => throw new NotSupportedException();
    }
}
