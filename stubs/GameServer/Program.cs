// Console start of the game and chat server stand-in:
//   GameServerStandIn [gamePort] [chatPort] [--player FILE]
using System;
using System.Linq;
using System.Threading;

namespace GameServerStandIn
{
    static class Program
    {
        static void Main(string[] args)
        {
            string player = null;
            int at = Array.IndexOf(args, "--player");
            if (at >= 0 && at + 1 < args.Length)
            {
                player = args[at + 1];
                args = args.Where((arg, i) => i != at && i != at + 1).ToArray();
            }
            int gamePort = args.Length > 0 ? int.Parse(args[0]) : 40001;
            int chatPort = args.Length > 1 ? int.Parse(args[1]) : 40002;
            using (StandInServer game = new StandInServer(gamePort, player))
            using (StandInServer chat = new StandInServer(chatPort, player))
            {
                Console.WriteLine("game server stand-in on 127.0.0.1:{0}, chat on 127.0.0.1:{1}", game.Port, chat.Port);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
