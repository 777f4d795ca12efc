/*
 * When T is pressed, it sorts every item in the inventory database into nine per-category lists.
 * It then writes those lists to a text file in a fixed category order, with one numbered line per
 * item. The lists and the running number are fields shared between Start and Update, so Update
 * calls Start to empty the lists before each export. Items whose category is not one of the nine
 * listed are left out of the file.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class BSTools : MonoBehaviour
{

    /// <summary>
    /// Inventory database whose items are read on every T press, so it must be assigned before the
    /// key is used.
    /// </summary>
    public InvDatabase inv;
    /// <summary>
    /// One bucket per category, from Blocks (type1) to Hide (type9). The numbering follows the
    /// order in which they are written.
    /// </summary>
    private List<string> type1, type2, type3, type4, type5, type6, type7, type8, type9;
		
    /// <summary>
    /// Allocates new empty lists. Update calls it again on each press, so entries from an earlier
    /// export are not written twice.
    /// </summary>
    void Start()
    {
        type1 = new List<string>();
        type2 = new List<string>();
        type3 = new List<string>();
        type4 = new List<string>();
        type5 = new List<string>();
        type6 = new List<string>();
        type7 = new List<string>();
        type8 = new List<string>();
        type9 = new List<string>();
    }

    /// <summary>
    /// Running line number shared by all categories. It is reset to 1 on each press, so numbering
    /// never restarts between categories.
    /// </summary>
    private int index = 1;
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.T))
        {
            // Must run before the sorting loop so that the buckets start empty for this export.
            Start();
            index = 1;
            // FileMode.Create truncates an existing file, so each press rewrites it from the start.
            FileStream fs = new FileStream("D:\\bssss.txt", FileMode.Create, FileAccess.Write);
            // All output goes through this writer and reaches the file only when the writer is
            // flushed or closed.
            StreamWriter sw = new StreamWriter(fs);
            // Within a bucket, items keep the order they have in inv.items.
            foreach (InvBaseItem item in inv.items)
            {
                switch (item.category)
                {
                    case InvBaseItem.CreativeCategory.Blocks:
                        type1.Add("    " + item.name + "  " + item.category.ToString());
                        break;
                    case InvBaseItem.CreativeCategory.Items:
                        type2.Add("    " + item.name + "  " + item.category.ToString());
                        break;
                    case InvBaseItem.CreativeCategory.Weapons:
                        type3.Add("    " + item.name + "  " + item.category.ToString());
                        break;
                    case InvBaseItem.CreativeCategory.Tools:
                        type4.Add("    " + item.name + "  " + item.category.ToString());
                        break;
                    case InvBaseItem.CreativeCategory.Armor:
                        type5.Add("    " + item.name + "  " + item.category.ToString());
                        break;
                    case InvBaseItem.CreativeCategory.Animals:
                        type6.Add("    " + item.name + "  " + item.category.ToString());
                        break;
                    case InvBaseItem.CreativeCategory.Plants:
                        type7.Add("    " + item.name + "  " + item.category.ToString());
                        break;
                    case InvBaseItem.CreativeCategory.Vehicles:
                        type8.Add("    " + item.name + "  " + item.category.ToString());
                        break;
                    case InvBaseItem.CreativeCategory.Hide:
                        type9.Add("    " + item.name + "  " + item.category.ToString());
                        break;
                    // Categories not matched above are dropped and take no line number.
                    default:
                        break;
                }
            }

            // Blocks are written first. With 3 Blocks and 2 Items, the Blocks get numbers 1 to 3
            // and the Items get 4 and 5.
            for (int i = 0; i < type1.Count; i++)
            {
                if (!File.Exists("D:\\bssort.txt"))
                {
                    // The number is joined directly to the stored text, giving lines like "1
                    // name  Blocks".
                    sw.WriteLine(index + type1[i]);
                }
                else
                {
                    sw.WriteLine(index + type1[i]);
                }
                index++;
            }

            // Each later loop continues from the current index instead of starting again at 1.
            for (int i = 0; i < type2.Count; i++)
            {
                if (!File.Exists("D:\\bssort.txt"))
                {
                    sw.WriteLine(index + type2[i]);
                }
                else
                {
                    sw.WriteLine(index + type2[i]);
                }
                index++;
            }

            for (int i = 0; i < type3.Count; i++)
            {
                if (!File.Exists("D:\\bssort.txt"))
                {
                    sw.WriteLine(index + type3[i]);
                }
                else
                {
                    sw.WriteLine(index + type3[i]);
                }
                index++;
            }

            for (int i = 0; i < type4.Count; i++)
            {
                if (!File.Exists("D:\\bssort.txt"))
                {
                    sw.WriteLine(index + type4[i]);
                }
                else
                {
                    sw.WriteLine(index + type4[i]);
                }
                index++;
            }

            for (int i = 0; i < type5.Count; i++)
            {
                if (!File.Exists("D:\\bssort.txt"))
                {
                    sw.WriteLine(index + type5[i]);
                }
                else
                {
                    sw.WriteLine(index + type5[i]);
                }
                index++;
            }

            for (int i = 0; i < type6.Count; i++)
            {
                if (!File.Exists("D:\\bssort.txt"))
                {
                    sw.WriteLine(index + type6[i]);
                }
                else
                {
                    sw.WriteLine(index + type6[i]);
                }
                index++;
            }

            for (int i = 0; i < type7.Count; i++)
            {
                if (!File.Exists("D:\\bssort.txt"))
                {
                    sw.WriteLine(index + type7[i]);
                }
                else
                {
                    sw.WriteLine(index + type7[i]);
                }
                index++;
            }

            for (int i = 0; i < type8.Count; i++)
            {
                if (!File.Exists("D:\\bssort.txt"))
                {
                    sw.WriteLine(index + type8[i]);
                }
                else
                {
                    sw.WriteLine(index + type8[i]);
                }
                index++;
            }

            // Hide items come last, so they take the highest numbers.
            for (int i = 0; i < type9.Count; i++)
            {
                if (!File.Exists("D:\\bssort.txt"))
                {
                    sw.WriteLine(index + type9[i]);
                }
                else
                {
                    sw.WriteLine(index + type9[i]);
                }
                index++;
            }
            // Closing the writer flushes the buffered lines into the file and also closes the
            // underlying stream it wraps.
            sw.Close();
            fs.Close();
        }
    }

}
