/*
 * Developer tools run from the component's context menu in the Unity editor. They clear
 * PlayerPrefs, delete the worlds or characters folder, set character attributes invincible, award
 * diamonds, log the pause state, and place or clear a block at position.
 */
using System.IO;
using Blocksters.Terrain.chunk;
using UnityEngine;
using UnityEngine.UI;

public class clzHelper : MonoBehaviour
{
    private static clzHelper _instance;

    public Vector3 position;

    private void Awake()
    {
        _instance = this;
        // In play mode the object removes itself right after storing the instance.
        Destroy(this.gameObject);
    }

    public static clzHelper Instance => _instance;

    [ContextMenu("删除注册表")]
    public void d()
    {
        playerPrefManager.deleteAll();
    }
    [ContextMenu("删除世界")]
    public void d2()
    {
        string path = Path.Combine(Application.persistentDataPath, "worlds");
        DirectoryInfo dir = new DirectoryInfo(path);
        // Delete(true) removes subfolders too, and throws if the folder is absent.
        dir.Delete(true);
    }
    [ContextMenu("删除人物")]
    public void d3()
    {
        string path = Path.Combine(Application.persistentDataPath, "characters");
        DirectoryInfo dir = new DirectoryInfo(path);
        dir.Delete(true);
    }

    [ContextMenu("无限能量")]
    public void c1()
    {
        GameObject go = GameObject.Find("Attributes");
        if (go == null)
        {
            Debug.LogError("需要进入游戏场景");
            return;
        }
        // Searches only under the object named Attributes, including inactive children not at all.
        CharacterAttributeScaled[] s = go.transform.GetComponentsInChildren<CharacterAttributeScaled>();
        foreach (var item in s)
        {
            item.invincible = true;
        }
    }

    [ContextMenu("大量钻石")]
    public void c2()
    {
        DiamondManager.Award(800000);
    }

    [ContextMenu("是否暂停")]
    public void p()
    {
        Debug.Log(WindowManager.IsPause);
    }

    [ContextMenu("test_create")]
    public void r1()
    {
        IWorld w = global::MasterDatabase.instance.terrain.world;
        global::Blocksters.Terrain.chunk.Block b = new Blocksters.Terrain.chunk.Block(global::Blocksters.Terrain.chunk.BlockTypes.CoalOre);
        // The int casts truncate toward zero, so 3.7 becomes 3 and -0.5 becomes 0.
        w[(int)position.x, (int)position.y, (int)position.z] = b;

    }

    [ContextMenu("test_del")]
    public void r2()
    {
        IWorld w = global::MasterDatabase.instance.terrain.world;
        global::Blocksters.Terrain.chunk.Block b = new Blocksters.Terrain.chunk.Block(global::Blocksters.Terrain.chunk.BlockTypes.None);
        // A block of type None clears the cell that r1 fills.
        w[(int)position.x, (int)position.y, (int)position.z] = b;
    }
}
