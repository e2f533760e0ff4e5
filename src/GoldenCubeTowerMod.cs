/*
 * Registers the add-on with the game. The constructor loads the settings, the settings tab hands
 * its drawing to the static settings method, and the category name labels that tab.
 */
using UnityEngine;
using Verse;
using RimWorld;

namespace GoldenCubeTower
{
    public class GoldenCubeTowerMod : Mod
    {
        public static GoldenCubeTowerSettings settings;

        public GoldenCubeTowerMod(ModContentPack content) : base(content)
        {
            // GetSettings loads the saved values into the static fields through ExposeData.
            settings = GetSettings<GoldenCubeTowerSettings>();
        }

        public override void DoSettingsWindowContents(Rect inRect)
        {
            base.DoSettingsWindowContents(inRect);
            GoldenCubeTowerSettings.DoSettingsWindowContents(inRect);
        }

        public override void WriteSettings()
        {
            base.WriteSettings();
            RecipePatch.UpdateRecipeOnSettingsChange();
        }

        public override string SettingsCategory()
        {
            return "神金压制核心";
        }
    }
}
