using System.Collections.Generic;

/// <summary>
/// A station's recipes with the speed-up offer named per recipe.
/// </summary>
public class RecipeExperimentManager : RecipeManager
{
	public Dictionary<Recipe, string> recipeVariant = new Dictionary<Recipe, string>();
}
