using System;
using System.IO;

namespace Host {

	/// <summary>
	/// Console entry: boots the game, then runs the commands typed on standard input line by line
	/// (see GameHost.Usage) until end of input, quit, or the game asks to quit. With no input it
	/// shows the first screen.
	/// </summary>
	public static class Program {

		public const string DataEnvironmentVariable = "GAME_DATA_DIR";

		public static int Main(string[] args) {
			string data = Environment.GetEnvironmentVariable(DataEnvironmentVariable);
			for (int i = 0; i < args.Length; i++) {
				if (args[i] == "--data" && i + 1 < args.Length) {
					data = args[++i];
				} else {
					Console.WriteLine("usage: Host [--data DIR]   (or " + DataEnvironmentVariable + "=DIR; default ~/.local/share/towerdefence)");
					Console.WriteLine("DIR holds the save file and PlayerPrefs. Commands are read from standard input.");
					Console.WriteLine(GameHost.Usage);
					return args[i] == "--help" || args[i] == "-h" ? 0 : 2;
				}
			}
			if (string.IsNullOrEmpty(data)) {
				data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "towerdefence");
			}
			GameHost.Setup(data);
			GameHost.Boot();

			bool interactive = !Console.IsInputRedirected;
			if (interactive) {
				Console.WriteLine(GameHost.Show());
				Console.WriteLine("(type help for the commands)");
			}
			bool anyCommand = false;
			while (true) {
				if (interactive) {
					Console.Write("> ");
				}
				string line = Console.ReadLine();
				if (line == null) {
					break;
				}
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("#")) {
					continue;
				}
				anyCommand = true;
				if (line == "quit" || line == "exit") {
					break;
				}
				Console.WriteLine(GameHost.Execute(line));
				if (UnityEngine.Application.quitRequested) {
					break;
				}
			}
			if (!anyCommand && !interactive) {
				Console.WriteLine(GameHost.Show());
			}
			return 0;
		}
	}
}
