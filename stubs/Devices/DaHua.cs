// Stand-in for the DaHua NetSDK C# binding (NetSDKCS, Windows DLL): only its error-code enum, which the host's
// NETClient keys its message tables by (namespace Weighing.Models, as NETClient names it).
namespace Weighing.Models
{
    public enum EM_ErrorCode : uint
    {
        NET_NOERROR = 0,
        NET_ERROR = 0xFFFFFFFF,
        NET_SYSTEM_ERROR = 0x80000000 | 1,
        NET_NETWORK_ERROR = 0x80000000 | 2,
        NET_DEV_VER_NOMATCH = 0x80000000 | 3,
        NET_INVALID_HANDLE = 0x80000000 | 4,
        NET_OPEN_CHANNEL_ERROR = 0x80000000 | 5,
        NET_CLOSE_CHANNEL_ERROR = 0x80000000 | 6,
        NET_ILLEGAL_PARAM = 0x80000000 | 7,
        NET_SDK_INIT_ERROR = 0x80000000 | 8,
        NET_SDK_UNINIT_ERROR = 0x80000000 | 9,
        NET_LOGIN_ERROR_PASSWORD = 0x80000000 | 100,
        NET_LOGIN_ERROR_USER = 0x80000000 | 101,
        NET_LOGIN_ERROR_TIMEOUT = 0x80000000 | 102,
        NET_LOGIN_ERROR_CONNECT = 0x80000000 | 107
    }
}
