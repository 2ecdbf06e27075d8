// The start: `dotnet run --project host -- [--lang ja|cn|en] [--data DIR]` loads the Title scene, then
// runs one command a line from stdin until `quit` or the end of the input.
using System;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string lang = Environment.GetEnvironmentVariable("LANG"), data = "save";
			for (int i = 0; i + 1 < args.Length; i++)
			{
				if (args[i] == "--lang") lang = args[++i];
				else if (args[i] == "--data") data = args[++i];
			}
			var player = new Player(data, Player.ParseLanguage(lang), Console.WriteLine);
			player.Start();
			string line;
			while (!player.Quit && (line = Console.ReadLine()) != null)
			{
				Console.WriteLine("> " + line);
				player.Run(line);
			}
			if (!player.Quit) player.Run("quit");
			return 0;
		}
	}
}
