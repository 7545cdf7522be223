// The Unity player's part: the console program. Starts the game and reads typed commands, one a line.
using System;

namespace Example
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string data = Environment.GetEnvironmentVariable("PERSEPHONE_DATA");
			string layouts = null;
			string first = Scenes.Splash;
			for (int i = 0; i + 1 < args.Length; i++)
			{
				if (args[i] == "--data") data = args[++i];
				else if (args[i] == "--layouts") layouts = args[++i];
				else if (args[i] == "--first") first = args[++i];
			}
			Game.Boot(data, layouts, first);
			Game.Run(0.1f);
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				try
				{
					if (!Game.Execute(line)) break;
				}
				catch (Exception e)
				{
					Console.WriteLine("error: " + (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException ? e.Message : e.ToString()));
				}
			}
			// the end of input closes the game's window
			UnityEngine.Application.Quit();
			return 0;
		}
	}
}
