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
			for (int i = 0; i + 1 < args.Length; i++)
			{
				if (args[i] == "--data") data = args[++i];
				else if (args[i] == "--layouts") layouts = args[++i];
			}
			Game.Boot(data, layouts);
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
			return 0;
		}
	}
}
