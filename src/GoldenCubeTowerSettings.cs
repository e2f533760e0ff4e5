/*
 * Keeps power output, energy storage and suppression radius as static fields that every comp
 * reads. They are saved through ExposeData, and the settings window draws sliders that write
 * straight back into them. Because the fields are static, a change made in the window reaches
 * running towers at their next refresh.
 */
using UnityEngine;
using Verse;
using RimWorld;

namespace GoldenCubeTower
{
    public class GoldenCubeTowerSettings : ModSettings
    {
        public static float PowerOutput = 10000000f;
        public static float EnergyStorage = 10000000f;
        public static float SuppressionRadius = 50f;

        public override void ExposeData()
        {
            // When a key is missing from the saved settings, the given default is loaded instead.
            Scribe_Values.Look(ref PowerOutput, "PowerOutput", 10000000f);
            Scribe_Values.Look(ref EnergyStorage, "EnergyStorage", 10000000f);
            Scribe_Values.Look(ref SuppressionRadius, "SuppressionRadius", 50f);
            base.ExposeData();
        }

        public static void DoSettingsWindowContents(Rect inRect)
        {
            Listing_Standard listingStandard = new Listing_Standard();
            listingStandard.Begin(inRect);

            listingStandard.Label("发电量设置 (Power Output Settings)");
            listingStandard.Label("当前发电量: " + PowerOutput.ToString("N0") + " W");
            // The slider clamps the value to 1,000–50,000,000. The label above shows the value
            // before this frame's drag, formatted with N0, for example 10,000,000.
            PowerOutput = listingStandard.Slider(PowerOutput, 1000f, 50000000f);

            listingStandard.Gap();
            listingStandard.Label("蓄电量设置 (Energy Storage Settings)");
            listingStandard.Label("当前蓄电量: " + EnergyStorage.ToString("N0") + " Wd");
            EnergyStorage = listingStandard.Slider(EnergyStorage, 1000f, 50000000f);

            listingStandard.Gap();
            listingStandard.Label("压制范围设置 (Suppression Radius Settings)");
            listingStandard.Label("当前压制范围: " + SuppressionRadius.ToString("N0") + " 格");
            SuppressionRadius = listingStandard.Slider(SuppressionRadius, 10f, 100f);

            listingStandard.End();
        }
    }
}
