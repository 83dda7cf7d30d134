// Stand-in for the controller: an open handle to it. Reads give one input report at a time;
// writes go to the controller, which answers through the reads.
using HidSharp;
using System;
using System.Collections.Concurrent;

namespace TELBELIO.CalleRen.Stubs
{
    internal class StandInHidStream : HidStream
    {
        private readonly StandInController controller;

        private readonly BlockingCollection<byte[]> reports = new BlockingCollection<byte[]>();

        public StandInHidStream(StandInController controller) : base(controller)
        {
            this.controller = controller;
        }

        public override int ReadTimeout { get; set; }

        public override int WriteTimeout { get; set; }

        /// <summary>
        /// 0 once the controller is gone, as a closed device handle gives.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            if (!reports.TryTake(out var report, ReadTimeout))
            {
                if (reports.IsCompleted)
                    return 0;
                throw new TimeoutException();
            }
            int length = Math.Min(report.Length, count);
            Array.Copy(report, 0, buffer, offset, length);
            return length;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            if (reports.IsAddingCompleted)
                throw new System.IO.IOException("The controller is gone.");
            controller.Receive(buffer.AsSpan(offset, count).ToArray());
        }

        /// <summary>
        /// Feature reports always throw NotSupportedException in this stub, unlike HidSharp, whose
        /// HidStream gets and sets them on the device.
        /// </summary>
        public override void GetFeature(byte[] buffer, int offset, int count) => throw new NotSupportedException();

        public override void SetFeature(byte[] buffer, int offset, int count) => throw new NotSupportedException();

        internal void Enqueue(byte[] report)
        {
            lock (reports)
            {
                if (!reports.IsAddingCompleted)
                    reports.Add(report);
            }
        }

        internal void End()
        {
            lock (reports)
            {
                reports.CompleteAdding();
            }
        }

        protected override void Dispose(bool disposing)
        {
            End();
            base.Dispose(disposing);
        }
    }
}
