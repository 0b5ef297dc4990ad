using System;

public static class Program
{
	public static int Main(string[] args)
	{
		Console.WriteLine("usage: player SCENE [ARGS] < commands");
		return 2;
	}
}
