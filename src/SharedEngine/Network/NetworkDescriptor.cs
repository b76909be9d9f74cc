/*
 * Network delegates: packet handlers typed to CalsaNexProtocol, plus connect, disconnect and
 * receive callbacks keyed by session ID or packet ID.
 */
using System;
using System.Linq;
using System.Net.Sockets;

namespace SharedEngine.Network
{
    public delegate void ProtocolProcessor<T>(T packet) where T : global::Network.CalsaNexProtocol;
    public delegate void UserConnectedCallback(uint sessionID);
    public delegate void UserDisconnectedCallback(uint sessionID, string from, System.SystemException e);
    public delegate void ReceiveCallback(ushort id, int size);
}
