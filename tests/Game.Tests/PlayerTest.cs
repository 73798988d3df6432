using System.IO;

/// <summary>
/// Starts the player in a scene, as `dotnet run --project stubs/Player` does, and types commands
/// into it; Type returns what the player printed.
/// </summary>
public abstract class PlayerTest : EngineTest
{
	protected static void Start(string scene)
	{
		Player.Output = new StringWriter();
		SceneMainMeunManager.initializedAdmob = false; // as in a new player process
		Player.Start(scene, UnityEngine.Application.persistentDataPath);
	}

	protected static string Type(params string[] commands)
	{
		var output = new StringWriter();
		Player.Output = output;
		foreach (string command in commands) Player.Execute(command);
		return output.ToString();
	}
}
