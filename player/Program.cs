// dotnet run --project player -- SCENE [ARGS] [--data DIR] < commands
using System;
using System.Collections.Generic;

public static class Program
{
	public static int Main(string[] args)
	{
		List<string> rest = new List<string>(args);
		string data = null;
		int at = rest.IndexOf("--data");
		if (at >= 0 && at + 1 < rest.Count)
		{
			data = rest[at + 1];
			rest.RemoveRange(at, 2);
		}
		// && binds first, so usage and exit code 2 come either when no scene is given or when
		// --data comes last with no directory after it.
		if (rest.Count == 0 || at >= 0 && data == null)
		{
			Console.WriteLine("usage: player menu | level N | endless | challenge N [--data DIR] < commands");
			return 2;
		}
		Host.Boot(data);
		if (!Host.Start(rest[0], rest.GetRange(1, rest.Count - 1).ToArray()))
			return 2;
		string line;
		// Each stdin line goes to Host.Run until input ends or Run returns false; both cases end
		// with exit code 0.
		while ((line = Console.ReadLine()) != null)
			if (!Host.Run(line))
				break;
		return 0;
	}
}
