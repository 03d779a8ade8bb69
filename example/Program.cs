using System;

/// <summary>
/// The start: builds the level, then plays standard input, one "FRAMES [NAME=VALUE ...]" line at
/// a time, printing the state after each.
/// </summary>
public static class Program
{
	public static void Main()
	{
		var level = new Level();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (level.Play(line))
			{
				Console.WriteLine(level.State());
			}
			else
			{
				Console.WriteLine("cannot read: " + line);
			}
		}
	}
}
