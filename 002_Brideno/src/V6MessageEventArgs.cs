/*
 * Carries one received V6TcpMessage as event data. The constructor stores it, and the private
 * setter leaves handlers a read-only view of that message.
 */
using System;
using System.Runtime.CompilerServices;
namespace Brideno
{

public class V6MessageEventArgs : EventArgs
{
    #region Constructors

    [MethodImpl(MethodImplOptions.NoInlining)]
	public V6MessageEventArgs(V6TcpMessage m)
    {
        Message = m;
    }

    #endregion

    #region Properties

    public V6TcpMessage Message
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get { return message; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private set { message = value; }
    }
    
    
    private V6TcpMessage message;
    #endregion
}
}
