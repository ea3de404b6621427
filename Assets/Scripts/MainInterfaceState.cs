/*
 * Holds static UI state: the current main interface screen and the server connection stage, which
 * starts at NoConnectionServer, the default value.
 */
using UnityEngine;

public class MainInterfaceState : MonoBehaviour {

    public static InterfaceState interfaceState;


    public enum ConnectionState
    {
        NoConnectionServer,//没有链接
        ConnectionServer,//正在链接
        Login//登录了
    }
    public static ConnectionState connectionState=new ConnectionState();

    public enum InterfaceState
    {
        Main,
        Shop,
        Interface,
        Relation,
        Ranking,
        Team
    }


}
