/*
 * Saves and restores the autosave by writing the map, camera, nations and units to one memory
 * stream, then reading them back in the same order.
 */
using UnityEngine;

public class GameSaveDataManager : XSingletonMonoObject<GameSaveDataManager>
{
    private string autoSaveFileName = "AutoSave.dat";

    public bool AutoSaveFileExists()
    {
        return XPersistentDataManager.Exists(autoSaveFileName);
    }

    public void AutoSaveFileRemove()
    {
        XPersistentDataManager.Remove(autoSaveFileName);
    }

    public void AutoSaveFileLoad()
    {
        XMemoryStream stream = XPersistentDataManager.Load(autoSaveFileName);

        // All four readers take from one stream in sequence, so this order must match the write
        // order in AutoSaveFileSave.
        MapController.Current.LoadMap(stream);
        MapCamera.Current.ReadFrom(stream);
        NationManager.Current.ReadFrom(stream);
        BattleUnitManager.Current.ReadFrom(stream);
    }

    public void AutoSaveFileSave()
    {
        XMemoryStream stream = new XMemoryStream();

        MapController.Current.WriteTo(stream);
        MapCamera.Current.WriteTo(stream);
        NationManager.Current.WriteTo(stream);
        BattleUnitManager.Current.WriteTo(stream);

        // Rewound after writing, because the stream's position sits at its end once the four
        // writers finish.
        stream.Position = 0;

        XPersistentDataManager.Save(stream, autoSaveFileName);
    }
}
