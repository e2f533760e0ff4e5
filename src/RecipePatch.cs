/*
 * Once definitions have loaded, finds the tower's build recipe by name and replaces its
 * ingredients with fixed amounts: steel, industrial components, gold and one golden cube. It then
 * rebuilds the recipe's fixed ingredient filter to allow those four items. If the recipe is not
 * found, nothing changes.
 */
using Verse;
using RimWorld;
using HarmonyLib;

namespace GoldenCubeTower
{
    /// <summary>
    /// This attribute makes the game run the static constructor after definitions are loaded, so
    /// the name lookups below can find them.
    /// </summary>
    [StaticConstructorOnStartup]
    public static class RecipePatch
    {
        static RecipePatch()
        {
            PatchRecipe();
        }

        public static void PatchRecipe()
        {
            RecipeDef recipe = DefDatabase<RecipeDef>.GetNamed("BuildGoldenCubeTower", false);
            if (recipe == null)
                return;

            UpdateRecipeIngredients(recipe);
        }

        /// <summary>
        /// Reruns the whole patch. The ingredient amounts don't depend on any setting, so repeated
        /// calls produce the same list.
        /// </summary>
        public static void UpdateRecipeOnSettingsChange()
        {
            PatchRecipe();
        }

        public static void UpdateRecipeIngredients(RecipeDef recipe)
        {
            if (recipe == null)
                return;

            // Clearing first stops repeated calls from stacking duplicate ingredients.
            recipe.ingredients.Clear();

            AddIngredient(recipe, "Steel", 100);
            AddIngredient(recipe, "ComponentIndustrial", 8);
            AddIngredient(recipe, "Gold", 10);

            AddIngredient(recipe, "GoldenCube", 1);

            UpdateFixedIngredientFilter(recipe);
        }

        private static void AddIngredient(RecipeDef recipe, string thingDefName, int count)
        {
            ThingDef thingDef = DefDatabase<ThingDef>.GetNamed(thingDefName, false);
            // A missing definition is logged and skipped, so the recipe can end up with fewer than
            // four entries.
            if (thingDef == null)
            {
                Log.Warning("[GoldenCubeTower] Could not find ThingDef: " + thingDefName);
                return;
            }

            IngredientCount ingredient = new IngredientCount();
            ingredient.filter = new ThingFilter();
            ingredient.filter.SetAllow(thingDef, true);
            // For example, a count of 100 makes this entry require 100 steel.
            ingredient.SetBaseCount(count);

            recipe.ingredients.Add(ingredient);
        }

        private static void UpdateFixedIngredientFilter(RecipeDef recipe)
        {
            recipe.fixedIngredientFilter = new ThingFilter();

            // A missing definition is skipped, as in AddIngredient.
            foreach (string thingDefName in new[] { "Steel", "ComponentIndustrial", "Gold", "GoldenCube" })
            {
                ThingDef thingDef = DefDatabase<ThingDef>.GetNamed(thingDefName, false);
                if (thingDef != null)
                {
                    recipe.fixedIngredientFilter.SetAllow(thingDef, true);
                }
            }
        }
    }
}
