// Stand-in for the parts of the BestHTTP plug-in that the game never uses but whose names the
// delegates in src/BestHTTP mention: empty declarations, so those files compile.
namespace BestHTTP
{
    public abstract class ConnectionBase { }
}

namespace BestHTTP.ServerSentEvents
{
    public class EventSource { }

    public class Message { }
}

namespace BestHTTP.SignalR
{
    public class Connection { }
}

namespace BestHTTP.SignalR.Hubs
{
    public class Hub { }
}

namespace BestHTTP.SignalR.Messages
{
    public class ClientMessage { }

    public class MethodCallMessage { }

    public class FailureMessage { }

    public class ResultMessage { }

    public class ProgressMessage { }
}

namespace BestHTTP.SignalR.Authentication
{
    public interface IAuthenticationProvider { }
}

namespace BestHTTP.SignalR.Transports
{
    public abstract class TransportBase { }

    public enum TransportStates { }
}

namespace BestHTTP.SocketIO
{
    public class Socket { }

    public class Packet { }
}
