/*
 * Keeps this battery's capacity equal to the configured energy storage, at spawn and about once a
 * second.
 */
using Verse;
using RimWorld;

namespace GoldenCubeTower
{
    public class CompPowerBatteryVoid : CompPowerBattery
    {
        public override void PostSpawnSetup(bool respawningAfterLoad)
        {
            base.PostSpawnSetup(respawningAfterLoad);
            UpdateStoredEnergyMax();
        }

        public override void CompTick()
        {
            base.CompTick();
            if (parent.Spawned && parent.IsHashIntervalTick(60))
            {
                UpdateStoredEnergyMax();
            }
        }

        private void UpdateStoredEnergyMax()
        {
            Props.storedEnergyMax = GoldenCubeTowerSettings.EnergyStorage;
        }
    }
}
