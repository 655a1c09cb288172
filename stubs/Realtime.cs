// Stand-in for Photon Realtime's players and rooms, as the Photon PUN stand-in keeps them.
using System.Collections.Generic;

namespace Photon.Realtime;

public class Player
{
    public string NickName;
}

public class RoomOptions
{
    public int MaxPlayers;
}

public class Room
{
    public int MaxPlayers;
    /// <summary>
    /// A list here; Photon Realtime keys players by actor number.
    /// </summary>
    public List<Player> Players = new List<Player>();
}
