/*
 * Holds one protocol message: a message type, a command code, a string body and a mode, set once
 * by the constructor and read back through getters.
 */
using System.Net.Sockets;

public class ProtocalPacket
{
    private short cmd;
    private int mode;
    private string content;
    private SocketAsyncEventArgs session;
    private int msgType = 18;

    /// <summary>
    /// Mode defaults to 0 when the caller leaves it out.
    /// </summary>
    public ProtocalPacket(int msgType, short cmd, string content, int mode = 0)
    {
        this.msgType = msgType;
        this.cmd = cmd;
        this.content = content;
        this.mode = mode;
    }

    public short getCmd()
    {
        return cmd;
    }

    public int getMode()
    {
        return mode;
    }

    public int getMsgType()
    {
        return msgType;
    }

    public string getContent()
    {
        return content;
    }

    public SocketAsyncEventArgs getSession()
    {
        return session;
    }


}
