// A test a job through the mod as the stand-in host starts it, each in a fresh game, one at a time.
using System.Globalization;
using RimWorld;
using UnityEngine;
using Verse;
using Xunit;
using static GoldenCubeTower.GoldenCubeTowerSettings;

namespace GoldenCubeTower.Tests;

public class TowerTests
{
    private static readonly string ModFolder = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../.."));
    private readonly StringWriter output = new();
    private readonly Map map = new();
    private readonly Mod mod;

    public TowerTests()
    {
        // Invariant culture makes N0 format numbers with commas, as the label checks expect.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Console.SetOut(output);
        // xUnit builds a new instance for each test, so each test writes settings into its own
        // empty temp folder and starts from the defaults.
        Host.ConfigFolder = Directory.CreateTempSubdirectory().FullName;
        mod = Host.Start(ModFolder)[0];
    }

    private static float[] Settings() => new[] { PowerOutput, EnergyStorage, SuppressionRadius };

    /// <summary>
    /// Each drag is taken by one slider, in the order power, storage, radius, and a null drag
    /// leaves that slider as it is.
    /// </summary>
    private void DragSliders(params float?[] drags)
    {
        Array.ForEach(drags, Listing_Standard.Drags.Enqueue);
        mod.DoSettingsWindowContents(new Rect());
    }

    private ThingWithComps SpawnTower() => GenSpawn.Spawn(ThingMaker.MakeThing(DefDatabase<ThingDef>.GetNamed("GoldenCubeTower")), map.Center, map);

    private Pawn SpawnPawn(bool? hostile, int x, int z) => (Pawn)GenSpawn.Spawn(
        new Pawn { Faction = hostile == null ? null : new Faction { hostileToPlayer = hostile.Value } }, map.Center + new IntVec3(x, 0, z), map);

    private static HediffComp_SpeedAdjustment SpeedComp(Hediff hediff) => ((HediffWithComps)hediff).TryGetComp<HediffComp_SpeedAdjustment>();

    [Fact]
    public void RecipeIsPatchedAtStartAndOnWriteAndSkipsMissingDefs()
    {
        RecipeDef recipe = DefDatabase<RecipeDef>.GetNamed("BuildGoldenCubeTower");
        Assert.Equal(4, recipe.ingredients.Count);
        // Dropping an ingredient and then writing settings shows that writing rebuilds all four
        // ingredients.
        recipe.ingredients.RemoveAt(0);
        mod.WriteSettings();
        Assert.Equal(new[] { "Steel 100", "ComponentIndustrial 8", "Gold 10", "GoldenCube 1" },
            recipe.ingredients.Select(i => i.filter.AllowedThingDefs.Single().defName + " " + i.count));
        Assert.Equal(new[] { "ComponentIndustrial", "Gold", "GoldenCube", "Steel" }, recipe.fixedIngredientFilter.AllowedThingDefs.Select(d => d.defName).OrderBy(n => n));

        // With the GoldenCube def gone, patching skips that ingredient, which leaves three, and
        // logs a warning.
        DefDatabase<ThingDef>.AllDefsListForReading.RemoveAll(d => d.defName == "GoldenCube");
        RecipePatch.PatchRecipe();
        Assert.Equal(3, recipe.ingredients.Count);
        Assert.Contains("Could not find ThingDef: GoldenCube", output.ToString());
    }

    [Fact]
    public void SettingsStartAtDefaultsClampDragsAndLoadAsWritten()
    {
        Assert.Equal(new[] { 10000000f, 10000000f, 50f }, Settings());
        // Power 100,000,000 is clamped down to 50,000,000 and radius 5 up to 10, while the null
        // drag keeps storage as it was.
        DragSliders(100000000f, null, 5f);
        Assert.Equal(new[] { 50000000f, 10000000f, 10f }, Settings());
        Assert.Contains("当前发电量: 10,000,000 W", output.ToString());
        mod.WriteSettings();
        // These drags are never written, so the fresh Start reloads the values that were written
        // before them.
        DragSliders(4000f, 5000f, 30f);
        Host.Start(ModFolder);
        Assert.Equal(new[] { 50000000f, 10000000f, 10f }, Settings());
    }

    [Fact]
    public void TowerPowerAndBatteryFollowTheSettings()
    {
        PowerOutput = 2000f;
        ThingWithComps tower = SpawnTower();
        Assert.Equal(2000f, tower.GetComp<CompPowerPlant>().PowerOutput);
        // New values reach the tower only on its interval tick, and any run of 60 ticks includes
        // that tick.
        PowerOutput = 4000f;
        EnergyStorage = 5000f;
        Host.Tick(map, 60);
        Assert.Equal(4000f, tower.GetComp<CompPowerPlant>().PowerOutput);
        Assert.Equal(5000f, tower.GetComp<CompPowerBattery>().Props.storedEnergyMax);
        // One more tick, off the interval, still reads 4000.
        Host.Tick(map, 1);
        Assert.Equal(4000f, tower.GetComp<CompPowerPlant>().PowerOutput);
    }

    [Fact]
    public void TowerSlowsAndUpsetsOnlyHostilePawnsInRadiusAndMarksTheirCapacities()
    {
        // edge sits at 30, 40, which is exactly 50 cells out because 900 + 1600 = 2500, the
        // default radius squared; the first untouched pawn, at 31, 40, gives 2561 and falls
        // outside.
        Pawn edge = SpawnPawn(true, 30, 40), mech = SpawnPawn(true, 2, 2), slowed = SpawnPawn(true, 1, 1);
        Pawn[] untouched = { SpawnPawn(true, 31, 40), SpawnPawn(false, 1, 1), SpawnPawn(null, 1, 1) };
        // Without a mood, the mech can still be slowed but can gain no memory.
        mech.needs.mood = null;
        // This pawn already carries the tower's debuff at 0.8, and the tower must neither
        // duplicate nor overwrite it.
        Hediff own = HediffMaker.MakeHediff(DefDatabase<HediffDef>.GetNamed("GoldenCubeTower_SpeedDebuff"), slowed);
        SpeedComp(own).speedFactor = 0.8f;
        slowed.health.AddHediff(own);
        SpawnTower();
        Host.Tick(map, 60);

        Hediff hediff = Assert.Single(edge.health.hediffSet.hediffs);
        Assert.Equal(0.5f, SpeedComp(hediff).speedFactor);
        Assert.Equal("GoldenCubeTower_Debuff", Assert.Single(edge.needs.mood.thoughts.memories.Memories).defName);
        Assert.Single(mech.health.hediffSet.hediffs);
        Assert.Same(own, Assert.Single(slowed.health.hediffSet.hediffs));
        Assert.Equal(0.8f, SpeedComp(own).speedFactor);
        Assert.All(untouched, p => Assert.Empty(p.health.hediffSet.hediffs.Concat<object>(p.needs.mood.thoughts.memories.Memories)));

        // Capacities are marked dirty when the debuff is added and again when it is removed.
        Assert.True(edge.health.capacities.dirty);
        edge.health.capacities.dirty = false;
        edge.health.RemoveHediff(hediff);
        Assert.True(edge.health.capacities.dirty);
    }
}
