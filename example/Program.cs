using Example;

// dotnet run --project example [frames]: builds the scene and runs frames at 60 a second of game
// time until the game quits or the frame count is reached, then the app goes to the background
// and is closed, as a phone would.
int frames = args.Length > 0 ? int.Parse(args[0]) : int.MaxValue;
SceneBuilder.Build();
SceneBuilder.Run(frames);
SceneBuilder.Close();
