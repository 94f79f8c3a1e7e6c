// Stand-in for the SocketIO plug-in for Unity: GetUserData only looks its component up.
namespace SocketIO
{
    public class SocketIOComponent : UnityEngine.MonoBehaviour { }
}
