// Stand-in for the maker's serial port component: the I/O values sent to the dispenser are queued in memory.
using System.Collections.Generic;

namespace DriverManager
{
    public partial class SerialPortComp
    {
        public Queue<float> Sent { get; } = new Queue<float>();
        public void EnqueueSerialPortIo(float value) => Sent.Enqueue(value);
    }
}
