// Console start of the game and chat server stand-in: GameServerStandIn [gamePort] [chatPort].
using System;
using System.Threading;

namespace GameServerStandIn
{
    static class Program
    {
        static void Main(string[] args)
        {
            int gamePort = args.Length > 0 ? int.Parse(args[0]) : 40001;
            int chatPort = args.Length > 1 ? int.Parse(args[1]) : 40002;
            using (StandInServer game = new StandInServer(gamePort))
            using (StandInServer chat = new StandInServer(chatPort))
            {
                Console.WriteLine("game server stand-in on 127.0.0.1:{0}, chat on 127.0.0.1:{1}", game.Port, chat.Port);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
