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

	protected static TileController Tile(int x, int y) { return MapController.Current.GetTile(x, y); }
	protected static NationController Human { get { return NationManager.Current.HumanNation(); } }
	protected static NationController Enemy { get { return NationManager.Current.AINations()[0]; } }

	protected static string Type(params string[] commands)
	{
		var output = new StringWriter();
		Player.Output = output;
		foreach (string command in commands) Player.Execute(command);
		return output.ToString();
	}
}
