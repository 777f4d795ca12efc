/*
 * Fills this object with one row per recipe and links each row's buttons to the row above, so that
 * up and down navigation moves between neighbouring rows. LoadRecipes empties the list and then
 * starts the Load coroutine. Load builds every row first, then does the linking, then repositions
 * the table.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class RecipeBook : MonoBehaviour {
	public GameObject template;
	public GameObject lockedTemplate;
	public InventoryCollector inventory;
	public void ClearList() {
		Helper.DestroyChildren (gameObject, false);
	}
	/// <summary>
	/// A recipe whose name is in this list is shown VIP-locked whenever LDGameState.VIP is false.
	/// </summary>
	private List<string> vipItems = GameCommon.vipItems;
	void OnDisable() {
		ClearList ();
	}
	public void LoadRecipes(List<Recipe> recipes) {
		ClearList ();
		StartCoroutine(Load(recipes));
	}
	private IEnumerator Load(List<Recipe> recipes) {
		// The rows are built only after the current frame has ended.
		yield return new UnityEngine.WaitForEndOfFrame();
        List<GameObject> prefabList = new List<GameObject>();
		foreach (Recipe recipe in recipes) {
			bool isVipLock = false;
			if((!LDGameState.VIP ) && vipItems.Contains(recipe.name)) {
				isVipLock = true;
			}
			GameObject prefab;
			// Unlocked recipes use template and are named "a_recipe". Locked recipes use
			// lockedTemplate and are named "z_recipe".
			if(!recipe.locked) {
				prefab = Instantiate(template) as GameObject;
				prefab.name = "a_recipe";
				DisplayRecipe _DisplayRecipe = prefab.GetComponent <DisplayRecipe> ();
				_DisplayRecipe.ShowRecipe (recipe, inventory, isVipLock);
				//Make it so it can't be clicked.
				DestroyImmediate(prefab.GetComponent <UIPanel>());
			} else {
				prefab = Instantiate(lockedTemplate) as GameObject;
				prefab.name = "z_recipe";
				prefab.GetComponent<DisplayLockedRecipe>().ShowRecipe(recipe, false);
			}
			prefab.transform.parent = transform;
			prefab.transform.localPosition = new Vector3 (0, 0, -10);
			prefab.transform.localScale = new Vector3 (1.2f, 1.2f, 1.2f);

            prefabList.Add(prefab);
		}

        // The loop starts at 1 because each row links only to the row before it. For three rows,
        // row 1 links up to row 0 and row 2 links up to row 1.
        for (int i = 1; i < prefabList.Count; i++) {
            GameObject obj = prefabList[i];
            DisplayRecipe display = obj.GetComponent<DisplayRecipe>();

            GameObject prevObj = prefabList[(i - 1)];
            DisplayRecipe prevDisplay = prevObj.GetComponent<DisplayRecipe>();

            if (display != null && prevDisplay != null) {

                // Column k of this row links to column k of the previous row. The previous row
                // must therefore have at least as many bottomButtons as this row has topButtons.
                for (int ingredientIndex = 0; ingredientIndex < display.topButtons.Length; ingredientIndex++) {
                    UIAutoButtonKey from = display.topButtons[ingredientIndex];
                    UIAutoButtonKey to = prevDisplay.bottomButtons[ingredientIndex];
                    from.upTarget = to;
                    to.downTarget = from;
                }

                display.itemButton.upTarget = prevDisplay.itemButton;
                prevDisplay.itemButton.downTarget = display.itemButton;

                display.purchaseButton.upTarget = prevDisplay.purchaseButton;
                prevDisplay.purchaseButton.downTarget = display.purchaseButton;
            } 
            else {
                // A locked row has no DisplayRecipe, so its own UIAutoButtonKey on the root object
                // is linked as a single key instead.
                UIAutoButtonKey key = display == null ? obj.GetComponent<UIAutoButtonKey>() : display.itemButton;
                UIAutoButtonKey prevKey = prevDisplay == null ? prevObj.GetComponent<UIAutoButtonKey>() : prevDisplay.itemButton;
                prevKey.downTarget = key;
                key.upTarget = prevKey;
            }
        }
        
        GetComponent<UITable>().Reposition();
	}
}
