using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;

namespace LFDConfiguration.Tests
{
    /// <summary>
    /// Plays the S-Box controller at one end of a socat pty pair; the code under test opens the other end,
    /// PortName. Each command frame AA cmd id len data… cs with a right checksum is answered with
    /// AA FF id 03 ack cmd data[0] cs, the checksum being the low byte of the sum of bytes 1..n-1.
    /// </summary>
    internal sealed class SBoxResponder : IDisposable
    {
        private const int ChunkGapMs = 300;

        private readonly Process socat;
        private readonly string devicePath;
        private readonly SerialPort port;
        private readonly Thread reader;
        private volatile bool stopping;

        public string PortName { get; }

        /// <summary> 'A' (0x41) acknowledges; any other value is a NAK. </summary>
        public byte Ack { get; set; } = 0x41;

        /// <summary> Turns a reply into the chunks written for it, ChunkGapMs apart. </summary>
        public Func<byte[], byte[][]> Chunks { get; set; } = reply => new[] { reply };

        /// <summary> The command frames received, in order. </summary>
        public BlockingCollection<byte[]> Frames { get; } = new BlockingCollection<byte[]>();

        /// <summary> Released once all chunks of a reply are written. </summary>
        public SemaphoreSlim Answered { get; } = new SemaphoreSlim(0);

        public SBoxResponder()
        {
            string stem = Path.Combine(Path.GetTempPath(), "lfd-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            PortName = stem + "-app";
            devicePath = stem + "-dev";

            ProcessStartInfo info = new ProcessStartInfo("socat") { UseShellExecute = false };
            info.ArgumentList.Add("pty,raw,echo=0,link=" + PortName);
            info.ArgumentList.Add("pty,raw,echo=0,link=" + devicePath);
            try
            {
                socat = Process.Start(info);
            }
            catch (Win32Exception err)
            {
                throw new InvalidOperationException("socat is needed for these tests (apt-get install socat): " + err.Message, err);
            }

            Stopwatch waited = Stopwatch.StartNew();
            while (!(File.Exists(PortName) && File.Exists(devicePath)))
            {
                if (socat.HasExited || waited.ElapsedMilliseconds > 5000)
                {
                    Dispose();
                    throw new InvalidOperationException("socat did not create the pty pair " + PortName + " / " + devicePath);
                }
                Thread.Sleep(20);
            }

            port = new SerialPort(devicePath, 9600, Parity.None, 8, StopBits.One) { ReadTimeout = 200 };
            port.Open();
            reader = new Thread(Run) { IsBackground = true };
            reader.Start();
        }

        /// <summary> AA cmd id len data… cs; a reply is the same layout with cmd FF and data ack, cmd, val. </summary>
        public static byte[] Frame(byte cmd, byte id, params byte[] data)
        {
            byte[] frame = new byte[] { 0xAA, cmd, id, (byte)data.Length }.Concat(data).Concat(new byte[1]).ToArray();
            frame[frame.Length - 1] = Checksum(frame);
            return frame;
        }

        private static byte Checksum(byte[] frame)
        {
            return (byte)frame.Skip(1).Take(frame.Length - 2).Sum(b => b);
        }

        private void Run()
        {
            List<byte> pending = new List<byte>();
            byte[] buffer = new byte[256];
            while (!stopping)
            {
                int count;
                try
                {
                    count = port.Read(buffer, 0, buffer.Length);
                }
                catch (TimeoutException)
                {
                    continue;
                }
                pending.AddRange(buffer.Take(count));

                while (pending.Count > 0 && pending[0] != 0xAA)
                {
                    pending.RemoveAt(0);
                }
                while (pending.Count >= 4 && pending.Count >= pending[3] + 5)
                {
                    byte[] frame = pending.Take(pending[3] + 5).ToArray();
                    pending.RemoveRange(0, frame.Length);
                    if (Checksum(frame) != frame[frame.Length - 1])
                    {
                        continue;
                    }
                    Frames.Add(frame);
                    byte[] reply = Frame(0xFF, frame[2], Ack, frame[1], frame[3] > 0 ? frame[4] : (byte)0);
                    foreach (byte[] chunk in Chunks(reply))
                    {
                        port.Write(chunk, 0, chunk.Length);
                        Thread.Sleep(ChunkGapMs);
                    }
                    Answered.Release();
                }
            }
        }

        public void Dispose()
        {
            stopping = true;
            reader?.Join(2000);
            port?.Close();
            if (socat != null && !socat.HasExited)
            {
                socat.Kill();
                socat.WaitForExit(2000);
            }
            socat?.Dispose();
            // Killed socat leaves its links behind.
            File.Delete(PortName);
            File.Delete(devicePath);
        }
    }
}
