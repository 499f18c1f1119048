/*
 * Saves play data through the registered PlayController when the app pauses or quits and on a
 * per-minute timer, and reads or writes the save file under persistentDataPath.
 */
using UnityEngine;

public class PlaySaveMgr : MonoSingleton<PlaySaveMgr>
{

    private PlayController tempPlayController;

    /// <summary>
    /// Locks out further saves for 0.5 seconds after each save, so triggers that arrive close
    /// together cause one save.
    /// </summary>
    private bool canSave = true;

    private string path = string.Empty;

    private void Start ()
    {
        SetPath();
    }

    private void Update ()
    {

    }

    /// <summary>
    /// The flag is true when the app is paused, which is when data is saved.
    /// </summary>
    private void OnApplicationPause( bool isPaused )
    {
        if( isPaused )
        {
            Save();
        }
    }

    /// <summary>
    /// The per-minute save is added only when a non-null controller is passed.
    /// </summary>
    public void SetPlayController( PlayController controller )
    {
        tempPlayController = controller;
        if( tempPlayController != null )
        {
            TimeUpdateMgr.Instance.AddUpdateToArray( Save, UpdateFunType.minute );
        }
    }

    private void OnApplicationQuit()
    {
        Save();
    }

    private void Save()
    {
        if( canSave && tempPlayController != null )
        {
            canSave = false;
            tempPlayController.SaveData();
            TimeUpdateMgr.Instance.AddWaitSecondToPlay( 0.5f,()=>
            {
                canSave = true;
            });
        }
    }

    private void SetPath()
    {
        if( string.IsNullOrEmpty( path ) )
        {
            // The path is built once and reused by WriteData and ReadData.
            path = Application.persistentDataPath + "/SData.sav";
        }
    }

    public void WriteData( string info)
    {
        SetPath();
        Tool_File.WriteText( path, info, false );
    }

    public string ReadData()
    {
        SetPath();
        return Tool_File.ReadText( path );
    }
}
