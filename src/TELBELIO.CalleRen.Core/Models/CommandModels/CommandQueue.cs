/*
 * Serializes writes per device. Push appends packets to a queue keyed by DeviceId and, if no queue
 * existed, starts a pool-thread writer. The writer dequeues under the shared lock and writes
 * outside it. A queue present in the dictionary marks a running writer, and the writer removes it
 * only after finding it empty under the same lock Push takes. So each pushed packet is either seen
 * by the current writer or starts a new one. Failed writes are logged and the next packet still
 * goes out.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TELBELIO.CalleRen.Core.Architecture.Logs;

namespace TELBELIO.CalleRen.Core.Models.CommandModels
{
    /// <summary>
    /// 命令队列
    /// Packets are queued per device and written in order through DeviceInfo.Write on a pool
    /// thread, one writer per device at a time.
    /// </summary>
    public class CommandQueue
    {
        public static readonly CommandQueue Instance = new CommandQueue();

        private readonly object locker = new object();

        /// <summary>
        /// One FIFO per DeviceId, so packets to a device keep their order while different devices
        /// write in parallel.
        /// </summary>
        private readonly Dictionary<string, Queue<byte[]>> queues = new Dictionary<string, Queue<byte[]>>();

        private CommandQueue()
        { }

        public void Push(DeviceInfo device, params byte[] data)
        {
            Push(device, new[] { data });
        }

        public void Push(DeviceInfo device, IEnumerable<byte[]> data)
        {
            lock (locker)
            {
                // A device with a queue already has a writer draining it.
                bool isIdle = !queues.TryGetValue(device.DeviceId, out var queue);
                if (isIdle)
                {
                    queue = new Queue<byte[]>();
                    queues[device.DeviceId] = queue;
                }
                foreach (var packet in data)
                {
                    queue.Enqueue(packet);
                }
                if (isIdle)
                {
                    // The writer holds the queue object itself, not a dictionary lookup. After
                    // RemoveDevice it drains that cleared queue and exits even if a new queue has
                    // been registered.
                    Task.Run(() => WriteAll(device, queue));
                }
            }
        }

        /// <summary>
        /// 丢弃该设备尚未写出的命令
        /// </summary>
        public void RemoveDevice(string deviceId)
        {
            lock (locker)
            {
                if (queues.Remove(deviceId, out var queue))
                {
                    // The running writer finds the queue empty on its next pass. A packet it has
                    // already dequeued is still written.
                    queue.Clear();
                }
            }
        }

        private void WriteAll(DeviceInfo device, Queue<byte[]> queue)
        {
            while (true)
            {
                byte[] packet;
                lock (locker)
                {
                    if (queue.Count == 0)
                    {
                        // Only this writer's own queue is dropped; RemoveDevice may have replaced it.
                        if (queues.TryGetValue(device.DeviceId, out var current) && current == queue)
                        {
                            queues.Remove(device.DeviceId);
                        }
                        return;
                    }
                    packet = queue.Dequeue();
                }

                try
                {
                    // Written outside the lock so Push and other devices' writers never wait on a
                    // slow HID write.
                    device.Write(packet);
                }
                catch (Exception ex)
                {
                    Logger.Error($"Write to {device.DeviceId} failed: {ex.Message}");
                }
            }
        }
    }
}
