/*
 * Keeps one display name per pet type in a static array shared by every instance, loaded at Start
 * from the current character's prefs with localized defaults. A rename writes the input text for
 * the static current type and saves every name. It then has the mob manager reload names, clears
 * the input and returns the UI to game mode.
 */
using UnityEngine;

public class PetNames : MonoBehaviour
{
    /// <summary>
    /// Length is the last enum member, so it sizes the array and is skipped when loading or saving.
    /// </summary>
    static string[] petNames = new string[(int)Type.Length];

    public static Type current;

    public GameObject mobManager;

    public UILabel petInputLabel;

    public void Start()
    {
        LoadNames();
    }

    public static string GetPetName(Type pet)
    {
        return petNames[(int)pet];
    }

    public void OnChangePetName()
    {
        petNames[(int)current] = petInputLabel.text;
        SaveNames();

        petInputLabel.text = string.Empty;

        GameObject.FindGameObjectWithTag("Settings").GetComponent<Inventory>().GameMode();
    }

    public void SaveNames()
    {
        foreach (var pet in System.Enum.GetValues(typeof(Type)))
        {
            // Each boxed enum value is unboxed to int and cast back so it can index the array.
            Type type = (Type)(int)pet;

            if (type != Type.Length)
            {
                CharPrefs.Current().SetString(type.ToString() + "_Name", petNames[(int)type]);
            }
        }

        mobManager.BroadcastMessage("ReloadNames", SendMessageOptions.DontRequireReceiver);
    }

    public void LoadNames()
    {
        foreach (var pet in System.Enum.GetValues(typeof(Type)))
        {
            Type type = (Type)(int)pet;

            if (type != Type.Length)
            {
                string name = type.ToString();
                petNames[(int)type] = CharPrefs.Current().GetString(name + "_Name", T.Mobs(name + "_Pet"));
            }
        }
    }

    public enum Type
    {
        Dragon,
        Spider,
        Alien_Dog,
        Dog,
        Cat,
        Mech,
        Snowman,
        Length,
    }
}
