// Stand-in for the PLC communication library of namespace AutomatedSolutions.Win.Comm, which no
// package registry serves. It holds only the members that src/plcMonitor.cs calls.
// A Device talks to the PLC at its RoutePath over TCP port 2222 in the small line protocol that
// the PLC stand-in (stubs/Plc) answers: "READ <address> <elements>" gives "OK <value> ...",
// "WRITE <address> <value>" gives "OK", and a refusal is "ERR <code> <message>". Every driver and
// every model speak that one protocol here.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;

namespace AutomatedSolutions.Win.Comm
{
    public enum SimType { None }

    public enum HWTagType { Auto }

    public abstract class CommEventArgs : EventArgs
    {
        public int ErrorCode { get; internal set; }
        public string Message { get; internal set; }
    }

    public class ChannelEventArgs : CommEventArgs { }

    public class DeviceEventArgs : CommEventArgs { }

    public class ItemEventArgs : CommEventArgs { }

    /// <summary>
    /// A list that hands each part added to it its owner.
    /// </summary>
    public class Parts<T> : Collection<T> where T : Part
    {
        private readonly object owner;

        internal Parts(object owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, T item)
        {
            lock (this)
            {
                item.Owner = owner;
                base.InsertItem(index, item);
            }
        }
    }

    public abstract class Part : IDisposable
    {
        internal object Owner;

        public string Label { get; set; }
        public string Description { get; set; } = "";

        public virtual void Dispose()
        {
        }

        // Events of a read made by an active group reach the thread that made it active.
        internal static void Raise(SynchronizationContext context, Action action)
        {
            if (context == null)
                action();
            else
                context.Post(state => action(), null);
        }

        // An answer of the PLC as its words: "OK" and the values, or "ERR", the code and the message.
        internal static string[] Words(string answer)
        {
            if (answer == null)
                return new[] { "ERR", "0", "The PLC closed the connection." };
            return answer.StartsWith("ERR ") ? answer.Split(new[] { ' ' }, 3) : answer.Split(' ');
        }
    }

    public class ASComm : IDisposable
    {
        public Parts<Channel> Channels { get; } = new Parts<Channel>(null);

        public void Dispose()
        {
            foreach (Channel channel in Channels)
                channel.Dispose();
        }
    }

    public abstract class Channel : Part
    {
        protected Channel()
        {
            Devices = new Parts<Device>(this);
        }

        public Parts<Device> Devices { get; }

        // A channel has no faults of its own here: a PLC that can't be reached is the Device's error.
        public event EventHandler<ChannelEventArgs> Error { add { } remove { } }

        public override void Dispose()
        {
            foreach (Device device in Devices)
                device.Dispose();
        }
    }

    public abstract class Device : Part
    {
        private const int Port = 2222;
        private const int Timeout = 3000;

        protected Device()
        {
            Groups = new Parts<Group>(this);
        }

        public Parts<Group> Groups { get; }
        public string RoutePath { get; set; }

        public event EventHandler<DeviceEventArgs> Error;

        public override void Dispose()
        {
            foreach (Group group in Groups)
                group.Dispose();
        }

        internal void OnError(Exception e)
        {
            SocketException socketError = e as SocketException;
            Error?.Invoke(this, new DeviceEventArgs { ErrorCode = socketError != null ? socketError.ErrorCode : 0, Message = e.Message });
        }

        // Sends the requests one after another on one connection and returns the PLC's answers.
        internal string[] Exchange(IEnumerable<string> requests)
        {
            using (TcpClient client = new TcpClient())
            {
                IAsyncResult connecting = client.BeginConnect(RoutePath, Port, null, null);
                if (!connecting.AsyncWaitHandle.WaitOne(Timeout))
                    throw new TimeoutException("The PLC at " + RoutePath + " does not answer.");
                client.EndConnect(connecting);
                client.ReceiveTimeout = Timeout;
                NetworkStream stream = client.GetStream();
                StreamWriter writer = new StreamWriter(stream) { NewLine = "\n", AutoFlush = true };
                StreamReader reader = new StreamReader(stream);
                return requests.Select(request =>
                {
                    writer.WriteLine(request);
                    return reader.ReadLine();
                }).ToArray();
            }
        }
    }

    public abstract class Group : Part
    {
        private SynchronizationContext context;
        private Timer timer;
        private int updateRate = 1000;

        protected Group()
        {
            Items = new Parts<Item>(this);
        }

        public Parts<Item> Items { get; }

        // While active, the group's active items are read every UpdateRate ms.
        public bool Active
        {
            get { return timer != null; }
            set
            {
                lock (Items)
                {
                    if (value && timer == null)
                    {
                        context = SynchronizationContext.Current;
                        timer = new Timer(Poll, null, updateRate, Timeout.Infinite);
                    }
                    else if (!value && timer != null)
                    {
                        timer.Dispose();
                        timer = null;
                    }
                }
            }
        }

        public int UpdateRate
        {
            get { return updateRate; }
            set
            {
                lock (Items)
                {
                    updateRate = value;
                    timer?.Change(value, Timeout.Infinite);
                }
            }
        }

        /// <summary>
        /// Reads every item of the group at once; its events are raised before it returns.
        /// </summary>
        public void Refresh()
        {
            Read(Items.ToArray(), null);
        }

        public override void Dispose()
        {
            Active = false;
        }

        private void Poll(object state)
        {
            Item[] items;
            lock (Items)
                items = Items.Where(item => item.Active).ToArray();
            Read(items, context);
            lock (Items)
                timer?.Change(updateRate, Timeout.Infinite);
        }

        private void Read(Item[] items, SynchronizationContext context)
        {
            Device device = (Device)Owner;
            string[] answers;
            try
            {
                answers = device.Exchange(items.Select(item => "READ " + item.HWTagName + " " + item.Elements));
            }
            catch (Exception e)
            {
                Raise(context, () => device.OnError(e));
                return;
            }
            for (int i = 0; i < items.Length; i++)
                items[i].Take(Words(answers[i]), context);
        }
    }

    public abstract class Item : Part
    {
        public bool Active { get; set; }
        public int Elements { get; set; } = 1;
        public string HWTagName { get; set; }
        public SimType SimType { get; set; }

        /// <summary>
        /// The values of the last read, an object[] of Elements values; null before the first.
        /// </summary>
        public object Values { get; private set; }

        public event EventHandler<ItemEventArgs> Error;
        public event EventHandler DataChanged;

        /// <summary>
        /// Writes the value to the item's address at once; throws when the PLC refuses it or can't
        /// be reached.
        /// </summary>
        public void Write(object value)
        {
            Device device = (Device)((Group)Owner).Owner;
            string[] words = Words(device.Exchange(new[] { "WRITE " + HWTagName + " " + value })[0]);
            if (words[0] != "OK")
                throw new InvalidOperationException(words[2]);
        }

        internal void Take(string[] words, SynchronizationContext context)
        {
            if (words[0] != "OK")
            {
                Raise(context, () => Error?.Invoke(this, new ItemEventArgs { ErrorCode = int.Parse(words[1]), Message = words[2] }));
                return;
            }
            object[] values = words.Skip(1).ToArray<object>();
            if (Values == null || !values.SequenceEqual((object[])Values))
            {
                Values = values;
                Raise(context, () => DataChanged?.Invoke(this, EventArgs.Empty));
            }
        }
    }
}

namespace AutomatedSolutions.Win.Comm.AB.Legacy.Net
{
    public enum Driver { CSP, EIP, ENI, CLG_DH }

    public class Channel : AutomatedSolutions.Win.Comm.Channel
    {
        public Driver Driver { get; set; }
    }
}

namespace AutomatedSolutions.Win.Comm.AB.Legacy
{
    public enum Model { PLC5, SLC500, MICROLOGIX }

    public class Device : AutomatedSolutions.Win.Comm.Device
    {
        public Model Model { get; set; }
    }

    public class Group : AutomatedSolutions.Win.Comm.Group
    {
    }

    public class Item : AutomatedSolutions.Win.Comm.Item
    {
        public HWTagType HWTagType { get; set; }
    }
}

namespace AutomatedSolutions.Win.Comm.AB.Logix
{
    public class Item : AutomatedSolutions.Win.Comm.Item
    {
        public HWTagType HWTagType { get; set; }
    }
}

namespace AutomatedSolutions.Win.Comm.MB.Master
{
    public class Item : AutomatedSolutions.Win.Comm.Item
    {
        public HWTagType HWTagType { get; set; }
    }
}
