using System;

/// <summary>
/// The start: the game in the menu scene, driven by commands on standard input.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Console.Write(Host.Start());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			try
			{
				Console.Write(Host.Run(line));
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e);
			}
		}
	}
}
