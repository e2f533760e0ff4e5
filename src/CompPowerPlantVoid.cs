/*
 * Keeps this power plant's output equal to the configured setting. It applies the value at spawn
 * and again each tick, after the base tick has reset it, so slider changes reach placed towers.
 */
using Verse;
using RimWorld;

namespace GoldenCubeTower
{
    public class CompPowerPlantVoid : CompPowerPlant
    {
        public override void PostSpawnSetup(bool respawningAfterLoad)
        {
            base.PostSpawnSetup(respawningAfterLoad);
            UpdatePowerOutput();
        }

        public override void CompTick()
        {
            base.CompTick();
            if (parent.Spawned)
            {
                UpdatePowerOutput();
            }
        }

        private void UpdatePowerOutput()
        {
            PowerOutput = GoldenCubeTowerSettings.PowerOutput;
        }
    }
}
