// Stand-in for the maker's EventManager: driver messages to the host, raised as a plain event.
namespace DriverLibrary
{
    public static partial class EventManager
    {
        public static event System.Action<MessageLib.MLType, DrvInfoLib.DriverInfoCategory, object, object> OnMessage;
        public static void RaiseOnMessage(MessageLib.MLType type, DrvInfoLib.DriverInfoCategory category, object sender, object content)
            => OnMessage?.Invoke(type, category, sender, content);
    }
}
