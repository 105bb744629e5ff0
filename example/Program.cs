using System;

// Starts the game in the console host: typed commands on standard input, the screen and log lines on standard output.
public static class Program
{
	public static void Main() { GameHost.RunConsole(Console.In, Console.Out); }
}
