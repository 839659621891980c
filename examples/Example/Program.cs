/*
 * Runs the library's features end to end as a console demo. log4net events go through an
 * EventAppender to the console, and tracing and exception logging write through it. A Guid and
 * nullable values round-trip through a MemoryStream, a versioned temp file is written and read
 * back, and a property change is reported. Each read repeats its writes in the same order, since
 * neither format carries field names.
 */
using System;
using System.IO;
using System.Reflection;
using Cybelio.Common;
using Cybelio.Common.IO;
using Cybelio.Common.Logging;
using log4net;
using log4net.Config;

namespace Example
{
    class Counter : Base
    {
        int count;

        public int Count
        {
            get { return count; }
            set
            {
                count = value;
                // Runs after the assignment, so the handler at the end of Main sees 42 when it
                // reads Count.
                OnPropertyChanged("Count");
            }
        }
    }

    class Program
    {
        static readonly ILog log = LogManager.GetLogger(typeof(Program));

        static void Main()
        {
            EventAppender appender = new EventAppender();
            appender.MessageLoggedEvent += (sender, e) => Console.WriteLine("[{0}] {1}", e.LoggingEvent.Level, e.LoggingEvent.RenderedMessage);
            BasicConfigurator.Configure(LogManager.GetRepository(Assembly.GetEntryAssembly()), appender);

            // Must be on before Entering, which logs nothing while tracing is off.
            Logger.EnableTracing = true;
            Logger.Entering(log, MethodBase.GetCurrentMethod());
            try
            {
                throw new InvalidOperationException("something went wrong");
            }
            catch (InvalidOperationException exc)
            {
                Logger.LogException(log, exc, MethodBase.GetCurrentMethod());
            }

            MemoryStream memory = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(memory);
            writer.Write(Guid.NewGuid());
            writer.WriteNullable((int?)5);
            writer.WriteNullable((string)null);
            // Rewinds to the start; without it the reader would begin after the written bytes and
            // hit the end of the stream.
            memory.Position = 0;
            BinaryReader reader = new BinaryReader(memory);
            Console.WriteLine("Guid {0}, int? {1}, string is null: {2}", reader.ReadGuid(), reader.ReadNullableInt32(), reader.ReadNullableString() == null);

            string path = Path.GetTempFileName();
            // The 1 is the version, written as a 4-byte header ahead of the three data bytes.
            using (BinaryOutputStream output = new BinaryOutputStream(File.Create(path), 1))
            {
                output.Write(new byte[] { 1, 2, 3 }, 0, 3);
            }
            using (BinaryInputStream input = new BinaryInputStream(File.OpenRead(path)))
            {
                byte[] header = new byte[4];
                // The input stream still exposes the header, so its first 4 bytes are read here
                // and Length counts them: 7 - 4 gives 3 data bytes, and ReadByte then returns the
                // first one, 1.
                input.Read(header, 0, 4);
                Console.WriteLine("Version {0}, {1} data bytes, first {2}", BitConverter.ToInt32(header, 0), input.Length - 4, input.ReadByte());
            }
            File.Delete(path);

            Counter counter = new Counter();
            counter.PropertyChanged += (sender, e) => Console.WriteLine("{0} changed to {1}", e.PropertyName, counter.Count);
            counter.Count = 42;
            Logger.Leaving(log, MethodBase.GetCurrentMethod());
        }
    }
}
