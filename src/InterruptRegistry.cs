using System;
using System.Collections.Concurrent;

namespace DriverLib.Engine
{
    /// <summary>The interrupt handler each running job registers for its arm, until it ends.</summary>
    public class InterruptRegistry
    {
        private readonly ConcurrentDictionary<int, Action> handlers = new ConcurrentDictionary<int, Action>();

        public void Register(int armId, Action handler) => handlers[armId] = handler;
        public void UnRegister(int armId) => handlers.TryRemove(armId, out _);
        public bool IsRegistered(int armId) => handlers.ContainsKey(armId);
    }
}
