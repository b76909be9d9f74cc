/// <summary>
/// No-argument callback fired when FriendInfo or NoteInfo finishes a request.
/// </summary>
public delegate void PacketCallback();
