// Starts the game at a scene and runs it on the input lines read from standard input.
if (args.Length == 0)
{
    System.Console.WriteLine("usage: dotnet run --project example -- SCENE [CHARACTER STAGE] < input.txt");
    return;
}
Host.Run(args, System.Console.In);
